/*
 * Slide-in panel in the lower right of the HUD. SetUp hides whichever preview is current, becomes
 * the current one, claims the HUD space, announces the opening with its type, then slides in from
 * the right and registers for the back action. Hide undoes these steps. Opening a building
 * category or a game result hides an open panel.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

namespace Rendania.View.UI
{
    public abstract class PreviewPanel : GameMB, IBackable, Rendania.View.UI.IHUDView
    {
        /// <summary>
        /// Static, so all subclasses share it and at most one preview is current at a time.
        /// </summary>
        protected static PreviewPanel currentPreview;

        [SerializeField]
        RectTransform rect;

        [SerializeField]
        protected GameObject content;


        float hiddenPos;
        float shownPos;


        protected virtual void Start()
        {
            SetUpInitialPosition();
            PrepareForEvents();
        }

        void SetUpInitialPosition()
        {
            shownPos = rect.anchoredPosition.x;
            // Moved right by the width minus 100, e.g. a width of 400 gives 300 units further
            // right.
            hiddenPos = rect.anchoredPosition.x + (rect.sizeDelta.x - 100);
        }

        void PrepareForEvents()
        {
            // Each subscription is tied to this object's lifetime through AddTo.
            GameMB.GameBlackboardService.BuildingsCategoryShown.Subscribe(_ => TryToHide()).AddTo(this);
            GameMB.ReputationService.OnGameResult.Subscribe(_ => TryToHide()).AddTo(this);
        }

        protected void SetUp()
        {
            // The previous panel is hidden first, because its Hide clears currentPreview and
            // releases its space.
            SetAsCurrent();
            RequestSpace();
            FireShowEvents();
            Show();
        }

        void SetAsCurrent()
        {
            currentPreview?.Hide();
            currentPreview = this;
        }

        void RequestSpace() => GameMB.HUDService.RequestSpace(HUDPart.LowerRight, this);

        void Show()
        {
            // Snaps to the hidden position, then tweens to the shown one over 0.5 s after a 0.05 s
            // delay, with positions snapped to whole units.
            rect.anchoredPosition = new Vector2(hiddenPos, rect.anchoredPosition.y);
            rect.DOAnchorPosX(shownPos, .5f, true).SetDelay(0.05f).SetEase(Ease.OutQuad);
            MB.BackableService.Register(this);
            content.SetActive(true);
        }

        void TryToHide()
        {
            // The check keeps Hide from unregistering and firing close events for a panel that is
            // already closed.
            if (IsActive())
                Hide();
        }

        public virtual void Hide()
        {
            MB.BackableService.Unregister(this);
            GameMB.HUDService.ReleaseSpace(HUDPart.LowerRight, this);
            FireHideEvents();
            content.SetActive(false);
            // Cleared in every case, so after a panel closes no preview is current.
            currentPreview = null;
        }

        public void Back() => Hide();

        /// <summary>
        /// Openness is judged by the content object, not by the panel's own object.
        /// </summary>
        public bool IsActive() => content.activeInHierarchy;

        void OnDestroy()
        {
            // The static field is cleared only if it still points to this panel.
            if (currentPreview == this)
                currentPreview = null;
        }

        void FireShowEvents()
        {
            GameMB.GameBlackboardService.PreviewPanelOpened.OnNext(GetType());
        }

        void FireHideEvents()
        {
            GameMB.GameBlackboardService.PreviewPanelClosed.OnNext(GetType());
        }

        protected void EditorShow() => content.SetActive(true);

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            EnsureComponent(content, out content, "Content");
            // Content starts hidden, so the panel is shown only through SetUp or EditorShow.
            content.SetActive(false);
        }
    }
}
