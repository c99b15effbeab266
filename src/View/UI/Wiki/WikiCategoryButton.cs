/*
 * Tab button for one wiki category. Start wires the click, and SetUp stores the panel and callback
 * and uses the panel's tooltip text as the label. A click passes the panel back to the callback,
 * and Pick and Unpick show or hide the highlight object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.Buildings;

namespace Rendania.View.UI.Wiki
{
    public class WikiCategoryButton : MB
    {
        public WikiCategoryPanel Panel => panel;

        [SerializeField] private Button button;
        [SerializeField] private TMP_Text text;
        [SerializeField] private GameObject highlight;

        private WikiCategoryPanel panel;
        private Action<WikiCategoryPanel> callback;

        public void Start() => button.AddCallback( OnClick );

        public void SetUp( WikiCategoryPanel panel, Action<WikiCategoryPanel> callback )
        {
            this.panel = panel;
            this.callback = callback;

            SetUpText();
        }

        private void SetUpText() => text.text = Panel.tooltipText.Text;

        public void Pick() => highlight.SetActive( true );

        public void Unpick() => highlight.SetActive( false );

        private void OnClick() => callback( panel );

        /*
         * Tooltip
         */
        private string GetTooltipDesc() => panel.tooltipText.Text;

        /*
         * Editor
         */
        private void EditorSetUp() 
        {
            this.EnsureComponent( button, out button );
            EnsureComponent( highlight, out highlight, "Glow" );
            this.EnsureComponent( text, out text, "Text" );

            // The highlight is turned off here, so a button starts unpicked until Pick is called.
            highlight.SetActive( false );
        }
    }
}
