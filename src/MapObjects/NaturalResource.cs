namespace Rendania.MapObjects
{
    // A tree or another resource that grows on the map
    public class NaturalResource : GameMB
    {
    }
}
