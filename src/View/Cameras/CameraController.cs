using UnityEngine;

namespace Rendania.View.Cameras
{
    // The game scene's camera: the scroll wheel, when it is not over the UI, moves it nearer or farther within
    // the zoom limit; the zoom factor is how far it is from the farthest (0) to the nearest (1)
    public class CameraController : GameMB
    {
        [SerializeField] Vector2 zoomLimit = new Vector2( -20f, -8f );
        [SerializeField] float zoomSpeed = 2f;

        public float zoomFactor;

        void Update()
        {
            if ( InputService.IsOverUI() )
                return;

            var position = transform.localPosition;
            position.z = Mathf.Clamp( position.z + InputService.GetMouseScrollDelta() * zoomSpeed, zoomLimit.x, zoomLimit.y );
            transform.localPosition = position;
            zoomFactor = ( position.z - zoomLimit.x ) / ( zoomLimit.y - zoomLimit.x );
        }
    }
}
