using Rendania.Model.Sound;

namespace Rendania.Buildings
{
  /// <summary>
  /// The look and sound of a building
  /// </summary>
  public class BuildingView : MB
  {
    public SoundModel PanelBackgroundSound;
  }
}
