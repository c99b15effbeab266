/*
 * Scales a particle transform inversely to its parent rect's size, so the effect keeps the size it
 * had at the reference parent size. These helpers run from the editor: EditorSetUp finds the
 * components and applies the scale, and ResetSettings records the current scale and parent size as
 * the new reference.
 */
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class UIParticleScaler : MB
    {
        [HeaderAttribute("Settings")]
        [SerializeField] private Vector2 initialScale = new Vector2(0.009f, 0.009f);
        [SerializeField] private Vector2 referenceParentSize = new Vector2(100, 100);

        [SerializeField] private Transform toResize;
        [SerializeField] private RectTransform mainParent;

        private void AdjustSize()
        {
            // Example: initial scale 0.009, reference width 100 and a parent 200 wide give 0.009 ×
            // 0.5 = 0.0045.
            float scaleX = initialScale.x * (referenceParentSize.x / mainParent.sizeDelta.x);
            float scaleY = initialScale.y * (referenceParentSize.y / mainParent.sizeDelta.y);
            // Z reuses the X scale, since the rect gives no depth to scale by.
            toResize.localScale = new Vector3(scaleX, scaleY, scaleX);

            SetAsDirty();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(toResize, out toResize, null, 0);
            this.EnsureComponent(mainParent, out mainParent, null, 1);
            AdjustSize();
        }

        private void ResetSettings()
        {
            // After this the ratio is 1, so AdjustSize keeps the current scale until the parent
            // size changes.
            initialScale = new Vector2(toResize.localScale.x, toResize.localScale.y);
            referenceParentSize = new Vector2(mainParent.sizeDelta.x, mainParent.sizeDelta.y);

            SetAsDirty();
        }
    }
}
