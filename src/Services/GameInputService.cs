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

        /// <summary>
        /// Held by the tools that take the pointer (the harvest brush, a building about to be put down).
        /// </summary>
        readonly Lockable pointerLock = new Lockable();
        bool wasLocked;
        bool picking;

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( UpdatePointer ).AddTo( destroyDisposables );
            RXService.EveryUpdate().Subscribe( UpdatePicking ).AddTo( destroyDisposables );
            GameBlackboardService.OnPointerLocked.Subscribe( pointerLock.Lock ).AddTo( destroyDisposables );
            GameBlackboardService.OnPointerReleased.Subscribe( pointerLock.Release ).AddTo( destroyDisposables );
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
        /// A click on the map picks what stands under the pointer, a cart before the building; in the destruction
        /// mode it takes the building down. A click whose press a tool took, this frame or the last, picks nothing.
        /// </summary>
        void UpdatePicking()
        {
            var locked = pointerLock.IsLocked() || ModeService.BuildingMovingMode.Value;
            if ( InputService.IsWorldMouseDown( ClientPrefsService.PickMouseButton.Value ) )
                picking = !locked && !wasLocked;
            wasLocked = locked;
            if ( !picking || !InputService.IsWorldClicked() )
                return;

            picking = false;
            var building = MapService.GetObjectOn( PointerPosition.Value.ToGrid() ) as Building;
            if ( ModeService.BuildingDestructionMode.Value )
                Remove( building );
            else if ( CartsService.GetCartAt( PointerPosition.Value ) is { } cart )
                cart.Pick();
            else if ( building != null )
                Pick( building );
        }

        /// <summary>
        /// The hearth, the storages, relics and seals stay: the settlement needs them or did not build them.
        /// </summary>
        static void Remove( Building building )
        {
            if ( building == null || building is Hearth || building is Storage || building is Relic || building is Seal )
                return;

            building.Remove( true );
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
