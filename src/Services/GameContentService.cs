/*
 * Tracks which buildings are unlocked for the current game, storing building names in the gameplay
 * state.
 */
using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IGameContentService : IService
    {
        bool IsUnlocked( BuildingModel building );
        void Unlock( BuildingModel building );
    }

    // The buildings that can be built in this game
    public class GameContentService : GameService, IGameContentService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService };

        /// <summary>
        /// Lookup and unlock both go by model Name, so models sharing a name share one entry.
        /// </summary>
        public bool IsUnlocked( BuildingModel building ) => StateService.Gameplay.unlockedBuildings.Contains( building.Name );

        public void Unlock( BuildingModel building ) => StateService.Gameplay.unlockedBuildings.Add( building.Name );
    }
}
