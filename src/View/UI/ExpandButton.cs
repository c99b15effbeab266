/*
 * Flips an expanded flag when its button is clicked and rotates an icon to match the new state.
 * The button hides itself unless the element count exceeds a minimum. Listeners read the state
 * through the reactive IsExpanded property. SetUp fixes the minimum, and UpdateButton takes each
 * new count.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI
{
    public class ExpandButton : GameMB
    {
        [SerializeField]
        Button button;

        [SerializeField]
        Image icon;

        [Header("Settings")]
        [SerializeField]
        bool topToDown;

        [SerializeField]
        bool initialValue;

        [SerializeField]
        Ease iconEase = Ease.InOutSine;

        [SerializeField]
        float iconSpeed = 2f;

        public ReactiveProperty<bool> IsExpanded { get; } = new ReactiveProperty<bool>();

        int minToDisplay;

        void Start()
        {
            button.OnClickAsObservable()
                .Subscribe(_ => Switch())
                .AddTo(this);

            // Setting the start value does not rotate the icon; only Switch rotates it.
            IsExpanded.Value = initialValue;
        }

        public void SetUp(int minToDisplay)
        {
            this.minToDisplay = minToDisplay;
            UpdateButton(0);
        }

        /// <summary>
        /// The button shows only above the minimum: with minToDisplay 3, four elements show it and
        /// three hide it.
        /// </summary>
        public void UpdateButton(int elements) => SetActive(elements > minToDisplay);

        public void Switch()
        {
            IsExpanded.Value = !IsExpanded.Value;
            RotateIcon();
        }

        void RotateIcon()
        {
            // Expanded rotates to -90 degrees and collapsed to 90, and topToDown swaps the two.
            // The tween lasts 1/iconSpeed seconds, which is 0.5 s at the default speed of 2.
            var targetValue = IsExpanded.Value ? -90 : 90;

            if (topToDown) {
                targetValue *= -1;
            }

            icon.transform.DOLocalRotate(new Vector3(0, 0, targetValue), 1f / iconSpeed).SetEase(iconEase);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(icon, out icon, "Icon");
        }
    }
}
