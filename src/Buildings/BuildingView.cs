using Rendania.Model.Sound;

namespace Rendania.Buildings
{
    // The look and sound of a building
    public class BuildingView : MB
    {
        public SoundModel PanelBackgroundSound;
    }
}
