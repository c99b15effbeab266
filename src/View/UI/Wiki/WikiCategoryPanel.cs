/*
 * Base for wiki category panels. SetUp stores the callback that RequestPopup later invokes with
 * this panel, runs the subclass start logic and hides the panel. Show activates the panel before
 * calling OnShow, so subclasses refresh content while it is visible.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public abstract class WikiCategoryPanel : MB
    {
        public Sprite buttonIcon;

        public LocaText tooltipText;

        Action<WikiCategoryPanel> showCallback;

        protected abstract void OnShow();
        protected abstract void OnStart();

        public void SetUp(Action<WikiCategoryPanel> showCallback)
        {
            this.showCallback = showCallback;

            OnStart();
            
            Hide();
        }

        protected void RequestPopup() => showCallback.Invoke(this);

        public void Show()
        {
            SetActive(true);
            OnShow();
        }

        public void Hide() => SetActive(false);
    }
}
