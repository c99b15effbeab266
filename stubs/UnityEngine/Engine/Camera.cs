// Stand-in for the engine's Camera and RectTransformUtility: a perspective camera that renders nothing.
// Camera.main is the first enabled camera tagged "MainCamera"; screen points map through the field of view
// and the Screen size.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault( c => c.enabled && c.tag == "MainCamera" );

        public int cullingMask { get; set; } = -1;
        public float fieldOfView { get; set; } = 60f;

        // Pixels a unit spans at a distance of one unit before the camera.
        float Focal => Screen.height / 2f / MathF.Tan( fieldOfView * Mathf.Deg2Rad / 2f );

        public Vector3 WorldToScreenPoint( Vector3 position )
        {
            var p = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
            return new Vector3( Screen.width / 2f + p.x / p.z * Focal, Screen.height / 2f + p.y / p.z * Focal, p.z );
        }

        public Ray ScreenPointToRay( Vector3 position ) => new Ray( transform.position, ScreenDirection( position ) );

        internal Vector3 ScreenDirection( Vector2 point ) =>
            ( transform.rotation * new Vector3( point.x - Screen.width / 2f, point.y - Screen.height / 2f, Focal ) ).normalized;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle( RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint )
        {
            var hit = ScreenPointToWorldPointInRectangle( rect, screenPoint, cam, out var world );
            localPoint = hit ? rect.InverseTransformPoint( world ) : Vector2.zero;
            return hit;
        }

        /// <summary>Without a camera the screen point lies on the rectangle's plane as it is (an overlay canvas).</summary>
        public static bool ScreenPointToWorldPointInRectangle( RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint )
        {
            Vector3 origin = screenPoint;
            var direction = Vector3.forward;
            if ( cam != null )
            {
                origin = cam.transform.position;
                direction = cam.ScreenDirection( screenPoint );
            }

            var normal = rect.rotation * Vector3.forward;
            var along = Vector3.Dot( direction, normal );
            worldPoint = Mathf.Approximately( along, 0f ) ? Vector3.zero : origin + direction * ( Vector3.Dot( rect.position - origin, normal ) / along );
            return !Mathf.Approximately( along, 0f );
        }
    }
}
