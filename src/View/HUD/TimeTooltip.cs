/*
 * A tooltip that counts down to a given game time. It refreshes the text every frame and hides
 * itself once that time has passed.
 */
using System;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class TimeTooltip : Tooltip
    {
        [SerializeField] TMP_Text headerText;
        [SerializeField] TMP_Text timeText;

        /// <summary>
        /// The absolute GameTime at which the countdown ends, not a duration.
        /// </summary>
        float expectedTime;

        public void Show(RectTransform target, string header, float expectedTime)
        {
            headerText.text = header;
            Show(target, expectedTime);
        }

        public void Show(RectTransform target, float expectedTime)
        {
            this.expectedTime = expectedTime;
            // Fills the text before the animation so the first frame already shows the remaining
            // time.
            Update();
            AnimateShow(target, null);
        }

        void Update()
        {
            var timeLeft = GetTimeLeft();
            // Exactly zero still shows 0:00. Only negative values hide the tooltip.
            if (timeLeft < 0)
            {
                Hide();
                return;
            }

            // For example, 75.4 seconds shows 1:15. The m specifier shows only the minutes
            // component from 0 to 59.
            timeText.text = TimeSpan.FromSeconds(timeLeft).ToString(@"m\:ss");
        }

        float GetTimeLeft()
        {
            return expectedTime - GameTime;
        }

        public void Hide()
        {
            SetActive(false);
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(headerText, out headerText, "Header");
            this.EnsureComponent(timeText, out timeText, "Time");
        }
    }
}
