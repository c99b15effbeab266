using Rendania.WorldMap;

namespace Rendania.Narration.UI
{
    // One of the decorations of a set, of which the home shows the last unlocked
    public class HomeDecorationSetElement : MB
    {
        public CapitalHomeDecorationModel model;
    }
}
