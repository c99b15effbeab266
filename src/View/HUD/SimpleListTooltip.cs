/*
 * A SimpleTooltip that resizes its rect to fit the description text each time the description is
 * set.
 */
using UnityEngine;

namespace Rendania.View.HUD
{
    public class SimpleListTooltip : SimpleTooltip
    {
        [SerializeField] Vector2 baseSize;
        [SerializeField] Vector2 baseSizeOnlyDesc;
        [SerializeField] Vector2 minSize;

        protected override void SetUpDesc(string desc)
        {
            base.SetUpDesc(desc);
            Resize();
        }

        void Resize()
        {
            var baseSize = GetActiveBaseSize();
            var text = GetActiveText();
            // The new size is the layout's base padding plus the text's preferred size. For
            // example, a base of (20, 10) with a preferred size of (200, 60) gives (220, 70).
            RectTransform.sizeDelta =
                baseSize + text.GetPreferredValues();
        }

        /// <summary>
        /// bothContent is already switched by SetContent before SetUpDesc runs, so this picks the
        /// label of the layout just chosen.
        /// </summary>
        TMPro.TMP_Text GetActiveText() => bothContent.activeSelf ? desc : descOnly;
        Vector2 GetActiveBaseSize() => bothContent.activeSelf ? baseSize : baseSizeOnlyDesc;

        void Test(string header, string desc)
        {
            SetTexts(header, desc);
        }
    }
}
