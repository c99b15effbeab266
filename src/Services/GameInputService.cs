using Rendania.Buildings;
using UniRx;

namespace Rendania.Services
{
    public interface IGameInputService : IService
    {
        ReactiveProperty<Building> FocusedBuilding { get; }

        void Focus( Building building, bool center );
    }

    // What the player points at in the game's world
    public class GameInputService : GameService, IGameInputService
    {
        public ReactiveProperty<Building> FocusedBuilding { get; } = new ReactiveProperty<Building>();

        /// <summary>
        /// Centering moves the camera onto the building; the cameras follow the focused building.
        /// </summary>
        public void Focus( Building building, bool center ) => FocusedBuilding.Value = building;
    }
}
