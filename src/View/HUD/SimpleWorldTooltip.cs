/*
 * A world-space tooltip with a header and a description. The base class's show animation places it
 * at a Transform.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class SimpleWorldTooltip : WorldTooltip
    {
        [SerializeField] TMP_Text header;
        [SerializeField] TMP_Text desc;

        public void Show(Transform target, string header, string desc, TooltipSettings settings = null)
        {
            SetTexts(header, desc);
            AnimateShow(target, settings);
        }
        
        public void Show(Transform target, TooltipSettings settings = null)
        {
            // Keeps whatever texts the previous call left.
            AnimateShow(target, settings);
        }

        void SetTexts(string header, string desc)
        {
            this.header.text = header;
            this.desc.text = desc;
        }

        public void Hide()
        {
            // Closes the tooltip by deactivating its object directly.
            SetActive(false);
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(header, out header, "Header");
            this.EnsureComponent(desc, out desc, "Desc");
            // Starts inactive until it is shown.
            SetActive(false);
        }
    }
}
