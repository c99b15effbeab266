using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Controller;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IGameInputService : IService
    {
        ReactiveProperty<object> PickedObject { get; }
        ReactiveProperty<Vector3> PointerPosition { get; }
        ReactiveProperty<Vector3> PointerRoundedPosition { get; }

        void Focus( Building building, bool center );
        void Pick( object picked );
    }

    // What the player points at in the game's world
    public class GameInputService : GameService, IGameInputService
    {
        /// <summary>
        /// What the player picked in the world, whose panel shows it; null when nothing is.
        /// </summary>
        public ReactiveProperty<object> PickedObject { get; } = new ReactiveProperty<object>();

        /// <summary>
        /// Where the pointer meets the ground, and the field there.
        /// </summary>
        public ReactiveProperty<Vector3> PointerPosition { get; } = new ReactiveProperty<Vector3>();
        public ReactiveProperty<Vector3> PointerRoundedPosition { get; } = new ReactiveProperty<Vector3>();

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( UpdatePointer ).AddTo( destroyDisposables );
            // A news of a field, as of a building, moves the camera's rig over it
            GameBlackboardService.OnFocusRequested.Subscribe( field => GameController.Instance.CameraController.transform.parent.position = field.ToWorldCenter() ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        /// <summary>
        /// The ray of the scene's camera through the mouse, where it meets the ground.
        /// </summary>
        void UpdatePointer()
        {
            var camera = GameController.Instance.MainCamera;
            if ( camera == null )
                return;

            var ray = camera.ScreenPointToRay( InputService.MousePosition );
            if ( !new Plane( Vector3.up, Vector3.zero ).Raycast( ray, out var distance ) )
                return;

            PointerPosition.Value = ray.GetPoint( distance );
            PointerRoundedPosition.Value = PointerPosition.Value.RoundToGrid();
        }

        /// <summary>
        /// Centering moves the camera's rig over the building.
        /// </summary>
        public void Focus( Building building, bool center )
        {
            if ( center )
                GameController.Instance.CameraController.transform.parent.position = building.Center;
        }

        public void Pick( object picked ) => PickedObject.Value = picked;
    }
}
