/*
 * Wiki popup holding the category panels and one button per panel. After base Start, the close
 * button is wired to Hide. Once the meta controller is ready, SetUp creates buttons in panel order
 * and gives buttons and panels the same request handler. OnCategoryRequested swaps the shown panel
 * and the button highlight, then opens the popup if it is closed. Opening and closing each publish
 * a blackboard event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Rendania.Model.Sound;
using Rendania.View.Popups;
using System.Linq;

namespace Rendania.View.UI.Wiki
{
    public class WikiPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private WikiCategoryPanel[] panels;
        [SerializeField] private List<WikiCategoryButton> categoryButtons;

        private WikiCategoryPanel current;

        protected override void Start()
        {
            base.Start();

            StartButtons();
            CallWhenMetaControllerReady( SetUp );
        }

        private void SetUp()
        {
            var i = 0;
            foreach ( var panel in panels )
                this.GetOrCreate( categoryButtons, i++ ).SetUp( panel, OnCategoryRequested );

            this.HideRest( categoryButtons, i );

            foreach ( var panel in panels )
                panel.SetUp( OnCategoryRequested );
        }

        private void OnCategoryRequested( WikiCategoryPanel panel )
        {
            // Requesting the panel already shown skips the swap but still opens the popup when it
            // is hidden.
            if ( panel != current )
            {
                HideCurrent();
                current = panel;
                ShowCurrent();
            }

            if ( !IsShown() )
                Show();
        }

        private void Show()
        {
            AnimateShow();
            MB.BlackboardService.WikiPopupShown.OnNext();
        }

        private void HideCurrent()
        {
            // current is null until the first request, so there is nothing to hide yet.
            if ( current == null )
                return;

            current.Hide();
            // First throws if no button belongs to the panel; SetUp calls GetOrCreate once for
            // each panel in panels.
            categoryButtons.First( cb => cb.Panel == current ).Unpick();
        }

        private void ShowCurrent()
        {
            if ( current == null )
                return;

            current.Show();
            categoryButtons.First( cb => cb.Panel == current ).Pick();
        }

        private void StartButtons() => closeButton.AddCallback( Hide );

        protected override GameObject GetMainParent() => content.gameObject;

        public override void Hide()
        {
            // The closed event is published only after the base hide has run.
            base.Hide();
            MB.BlackboardService.WikiPopupClosed.OnNext();
        }

        protected override SoundModel GetShowSound() => MB.Sounds.WikiPopupShow;

        /*
         * Editor
         */

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent( closeButton, out closeButton, "Content/HideButton" );
            
            this.EnsureArray( panels, out panels );
            this.EnsureArray( categoryButtons, out categoryButtons );
        }
    }
}
