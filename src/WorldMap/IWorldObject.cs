using Rendania.Services;

namespace Rendania.WorldMap
{
    // A view of the world map scene
    public interface IWorldObject
    {
    }

    public static class WorldObjectExtensions
    {
        public static IWorldBlackboardService GetWorldBlackboardService( this IWorldObject worldObject ) => Serviceable.WorldBlackboardService;
    }
}
