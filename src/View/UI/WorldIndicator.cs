/*
 * Keeps a UI marker over a world position, clamped inside its parent rect with margins. When
 * clamping moves the marker, an arrow turns toward the unclamped spot. SetTarget takes a grid
 * field or a world point and caches the parent. Update then repositions the marker every frame
 * with the overlay camera and main canvas from the blackboard. A target must be set before the
 * first Update, because the clamp reads parent.
 */
using UnityEngine;

namespace Rendania.View.UI
{
    public class WorldIndicator : MB
    {
        [SerializeField]
        RectTransform rect;

        [SerializeField]
        Transform arrow;

        [Header("Settings")]
        [SerializeField]
        Rect screenOffset;

        Vector3 target;
        RectTransform parent;

        public void SetTarget(Vector2Int field)
        {
            target = field.ToWorldCenter();
            parent = transform.parent as RectTransform;
        }

        public void SetTarget(Vector3 target)
        {
            this.target = target;
            parent = transform.parent as RectTransform;
        }

        void Update() => UpdatePosition();

        void UpdatePosition()
        {
            // Converts the world target into a canvas position through the overlay camera.
            transform.position = RectUtils.WorldToCanvasPos(
                BlackboardService.OverlayCamera.Value,
                BlackboardService.MainCanvas.Value,
                ClampTargetPosition());

            // A target behind the camera projects mirrored. The anchored position is therefore
            // negated while anchored at the middle centre, which flips it through the parent's
            // centre, before switching back to bottom-left anchoring.
            if (IsTargetBehind()) {
                rect.SetAnchor(AnchorPresets.MiddleCenter);
                rect.anchoredPosition *= -1;
                rect.SetAnchor(AnchorPresets.BottomLeft);
            }

            // The unclamped position is kept so the arrow can point toward it.
            var desiredPosition = rect.anchoredPosition;
            rect.anchoredPosition = ClampAnchoredPosition();

            UpdateArrow(desiredPosition);
        }

        void UpdateArrow(Vector2 desiredPosition)
        {
            // The arrow shows only when clamping moved the marker. It then points from the clamped
            // position toward the desired one.
            arrow.SetActive(Vector3.Distance(desiredPosition, rect.anchoredPosition) > 0);
            if (arrow.gameObject.activeSelf) {
                RectUtils.LookAt2D(arrow, rect.anchoredPosition, desiredPosition, 90);
            }
        }

        Vector2 ClampAnchoredPosition()
        {
            // Bounds are in bottom-left anchored units. x stays between screenOffset.x and the
            // parent width minus screenOffset.width; with a 1920-wide parent and both margins 20,
            // that range is 20 to 1900. y is bounded the same way.
            return new Vector2(
                Mathf.Clamp(
                    rect.anchoredPosition.x,
                    screenOffset.x,
                    parent.sizeDelta.x - screenOffset.width),
                Mathf.Clamp(
                    rect.anchoredPosition.y,
                    screenOffset.y,
                    parent.sizeDelta.y - screenOffset.height));
        }

        Vector3 ClampTargetPosition() => target;

        bool IsTargetBehind()
        {
            var camera = BlackboardService.OverlayCamera.Value;

            var dirToTarget = target - camera.transform.position;

            var dot = Vector3.Dot(camera.transform.forward, dirToTarget.normalized);

            // A dot product of zero or less means the target is 90 degrees or more from the
            // camera's forward direction, which counts as behind.
            return dot <= 0;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(arrow, out arrow, "ArrowContainer");
        }
    }
}
