/*
 * A tooltip with two layouts, header plus description or description only, and an optional
 * footnote. SetTexts picks the layout from whether a header is given, hides the footnote and fills
 * both description labels. The text-taking Show overloads call it and then start the base class's
 * show animation. The footnote overload shows the footnote afterwards. Hide forces the tooltip
 * closed.
 */
using Rendania.View.UI;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class SimpleTooltip : Tooltip
    {
        [Header("Both")]
        [SerializeField] protected GameObject bothContent;
        [SerializeField] protected TMP_Text header;
        [SerializeField] protected TMP_Text desc;
        [SerializeField] protected TMP_Text footnote;

        [Header("Desc Only")]
        [SerializeField] protected GameObject descOnlyContent;
        [SerializeField] protected TMP_Text descOnly;

        /// <summary>
        /// A null or empty header switches to the description-only layout.
        /// </summary>
        public void Show(RectTransform target, string header, string desc, TooltipSettings settings = null)
        {
            SetTexts(header, desc);
            AnimateShow(target, settings);
        }
        
        /// <summary>
        /// Keeps whatever texts the previous call left.
        /// </summary>
        public void Show(RectTransform target, TooltipSettings settings = null)
        {
            AnimateShow(target, settings);
        }

        public void Show(RectTransform target, string header, string desc, string footnote, TooltipSettings settings = null)
        {
            Show(target, header, desc, settings);
            // This must come after Show, because SetTexts inside it hides the footnote.
            SetUpFootnote(footnote);
        }

        public void SetTexts(string header, string desc)
        {
            SetContent(!string.IsNullOrEmpty(header));
            HideFootnote();
            SetUpHeader(header);
            // SetUpDesc runs last so that overrides which read the active layout see the one just
            // chosen.
            SetUpDesc(desc);
        }

        void SetUpHeader(string header)
        {
            this.header.text = header;
        }

        protected virtual void SetUpDesc(string desc)
        {
            this.desc.text = desc;
            // Both labels get the description, so whichever layout is active shows it.
            descOnly.text = desc;
        }

        void SetContent(bool hasHeader)
        {
            bothContent.SetActive(hasHeader);
            descOnlyContent.SetActive(!hasHeader);
        }

        void SetUpFootnote(string text)
        {
            footnote.text = text;
            // The label's parent object is toggled, not the label itself.
            footnote.SetParentActive(true);
        }

        void HideFootnote()
        {
            footnote.SetParentActive(false);
        }
        
        public void Hide()
        {
            ForceHide();
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            EnsureComponent(bothContent, out bothContent, "BothContent");
            this.EnsureComponent(header, out header, "BothContent/Header");
            this.EnsureComponent(desc, out desc, "BothContent/Desc");
            this.EnsureComponent(footnote, out footnote, "Footnote/Text");
            EnsureComponent(descOnlyContent, out descOnlyContent, "DescOnlyContent");
            this.EnsureComponent(descOnly, out descOnly, "DescOnlyContent/Desc");
            SetActive(false);
        }
    }
}
