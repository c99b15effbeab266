using Rendania.Buildings;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IGameInputService : IService
    {
        ReactiveProperty<Building> FocusedBuilding { get; }
        ReactiveProperty<Vector3> PointerPosition { get; }
        ReactiveProperty<Vector3> PointerRoundedPosition { get; }

        void Focus( Building building, bool center );
    }

    // What the player points at in the game's world
    public class GameInputService : GameService, IGameInputService
    {
        public ReactiveProperty<Building> FocusedBuilding { get; } = new ReactiveProperty<Building>();

        /// <summary>
        /// Where the pointer meets the ground, and the field there.
        /// </summary>
        public ReactiveProperty<Vector3> PointerPosition { get; } = new ReactiveProperty<Vector3>();
        public ReactiveProperty<Vector3> PointerRoundedPosition { get; } = new ReactiveProperty<Vector3>();

        /// <summary>
        /// Centering moves the camera onto the building; the cameras follow the focused building.
        /// </summary>
        public void Focus( Building building, bool center ) => FocusedBuilding.Value = building;
    }
}
