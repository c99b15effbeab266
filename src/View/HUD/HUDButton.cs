/*
 * Abstract base for HUD buttons that pulse a highlight image while shown. Each press calls the
 * subclass's Click. Start must run before Show or Hide, because the tween they control is only
 * created in CreateHighlight. The pulse loops from highlightStart to highlightEnd and back,
 * without end.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public abstract class HUDButton : GameMB
    {
        [Header("Animation")]
        [SerializeField] private float animSpeed = 1f;
        [SerializeField] private Ease animEase = Ease.Linear;
        [SerializeField] private Color highlightStart = Color.white;
        [SerializeField] private Color highlightEnd = Color.white;

        [SerializeField] private Image highlight;
        [SerializeField] private Button button;

        private Tween tween;

        protected virtual void Start()
        {
            StartButton();
            CreateHighlight();
        }

        private void StartButton()
        {
            button.OnClickAsObservable().Subscribe(_ => Click()).AddTo(this);
        }

        public virtual void Show()
        {
            ShowHighlight();
            SetActive(true);
        }

        private void ShowHighlight()
        {
            // Restart rewinds the tween, so each Show begins the pulse from highlightStart.
            tween.Restart();
        }

        protected abstract void Click();

        public virtual void Hide()
        {
            // The tween is paused rather than killed, so a later Show can restart it.
            tween.Pause();
            SetActive(false);
        }

        private void CreateHighlight()
        {
            highlight.color = highlightStart;
            // Each leg lasts 1/animSpeed seconds, so animSpeed 2 gives 0.5 s each way. Loops of -1
            // with Yoyo repeat forever, reversing direction every leg.
            tween = highlight.DOColor(highlightEnd, 1f / animSpeed)
                             .SetLoops(-1, LoopType.Yoyo)
                             .SetEase(animEase);
        }

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(highlight, out highlight, "Highlight");
        }

    }
}
