/*
 * Publishes the point where a ray from the world camera, through the mouse, meets the plane z = 0,
 * as a reactive property that others can watch. The every-frame update starts when the service
 * loads and is disposed with the service.
 */
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IWorldInputService : IService
    {
        ReactiveProperty<Vector3> PointerPosition { get; }
    }

    // Where the pointer is on the world map's plane (x and y), seen through its camera
    public class WorldInputService : Service, IWorldInputService
    {
        public ReactiveProperty<Vector3> PointerPosition { get; } = new ReactiveProperty<Vector3>();

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( _ => UpdatePointer() ).AddTo( destroyDisposables );
            return UniTask.CompletedTask;
        }

        void UpdatePointer()
        {
            var camera = WorldController.Instance.MainCamera;
            var ray = camera.ScreenPointToRay( InputService.MousePosition );
            // A ray parallel to the plane, or one pointing away from it, misses, and the last
            // value is kept.
            if ( new Plane( Vector3.forward, Vector3.zero ).Raycast( ray, out var distance ) )
                PointerPosition.Value = ray.GetPoint( distance );
        }
    }
}
