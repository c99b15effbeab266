using UnityEngine;

namespace Rendania.View
{
    // Points between the world, the screen and a canvas that a camera renders
    public static class RectUtils
    {
        /// <summary>
        /// The point of the canvas where the world position shows.
        /// </summary>
        public static Vector3 WorldToCanvasPos( Camera camera, GameObject canvas, Vector3 position ) =>
            camera.ScreenToCanvasPos( (RectTransform)canvas.transform, camera.WorldToScreenPoint( position ) );

        /// <summary>
        /// The point of the canvas under the screen point.
        /// </summary>
        public static Vector3 ScreenToCanvasPos( this Camera camera, RectTransform canvas, Vector2 screenPosition )
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle( canvas, screenPosition, camera, out var position );
            return position;
        }

        /// <summary>
        /// Turns the transform about its z axis to point from one canvas point to another; the offset is the
        /// angle at which it points right.
        /// </summary>
        public static void LookAt2D( Transform transform, Vector2 from, Vector2 to, float offset )
        {
            var direction = to - from;
            transform.localRotation = Quaternion.Euler( 0f, 0f, Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg - offset );
        }

        /// <summary>
        /// Anchors the rect to the preset point of its parent and keeps it where it stands.
        /// </summary>
        public static void SetAnchor( this RectTransform rect, AnchorPresets preset )
        {
            var anchor = preset == AnchorPresets.BottomLeft ? Vector2.zero : new Vector2( 0.5f, 0.5f );
            var position = rect.localPosition;
            rect.anchorMin = anchor;
            rect.anchorMax = anchor;
            rect.localPosition = position;
        }
    }
}
