// Stand-in for the engine's RectTransform: keeps its anchors, pivot, size and anchored position; every
// object of the stand-in carries one, as UI objects do in the engine.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2( 0.5f, 0.5f );
        public Vector2 anchorMax { get; set; } = new Vector2( 0.5f, 0.5f );
        public Vector2 pivot { get; set; } = new Vector2( 0.5f, 0.5f );
        public Vector2 sizeDelta { get; set; } = new Vector2( 100f, 100f );

        // The pivot's place from the point of the parent that the anchors name (its middle by default)
        public Vector2 anchoredPosition
        {
            get => new Vector2( localPosition.x, localPosition.y ) - AnchorPoint;
            set => localPosition = new Vector3( value.x + AnchorPoint.x, value.y + AnchorPoint.y, localPosition.z );
        }

        Vector2 AnchorPoint => parent is RectTransform p
            ? new Vector2( p.rect.x + Mathf.Lerp( anchorMin.x, anchorMax.x, pivot.x ) * p.rect.width, p.rect.y + Mathf.Lerp( anchorMin.y, anchorMax.y, pivot.y ) * p.rect.height )
            : Vector2.zero;

        public Rect rect => new Rect( -pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y );

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale( sizeDelta, pivot );
            set
            {
                var max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale( sizeDelta, pivot );
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale( sizeDelta, Vector2.one - pivot );
            set
            {
                var min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale( sizeDelta, pivot );
            }
        }

        internal void CopyRect( RectTransform other )
        {
            other.anchorMin = anchorMin;
            other.anchorMax = anchorMax;
            other.pivot = pivot;
            other.sizeDelta = sizeDelta;
        }
    }
}
