/*
 * Shows a rise, drop or stagnation icon that compares a category's current amount with its average
 * over a time window. Hovering shows a tooltip with both numbers. SetUp stores the category,
 * computes the trend at once and then recomputes it on a 5-unit RXService interval bound to this
 * object. Start wires the tooltip trigger's pointer events. Subclasses can replace the amount
 * sources and the display name.
 */
using System;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.UI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD
{
    public class GoodsCategoryTrendMarker : GameMB
    {
        /// <summary>
        /// The window passed to TrendsService for the category's average amount.
        /// </summary>
        [SerializeField] protected float periodAverageTime = 600;
        [SerializeField] float minSecToShow = 60;
        /// <summary>
        /// Differences smaller than this count as stagnation.
        /// </summary>
        [SerializeField] int minDiffrenceForTrend = 4;

        [SerializeField] Sprite dropSprite;
        [SerializeField] Sprite stagnationSprite;
        [SerializeField] Sprite riseSprite;

        [SerializeField] UnityEngine.UI.Image icon;
        [SerializeField] TooltipTrigger trigger;
        [SerializeField] TooltipSettingsOverride tooltipSettings;

        GoodCategoryModel category;

        /// <summary>
        /// Cached by UpdateValues, so the icon and the tooltip show the same pair of numbers
        /// between refreshes.
        /// </summary>
        int currentAmount;
        int periodAverage;

        protected virtual void Start()
        {
            trigger.OnPointerEnter.Subscribe(OnPointerEnter).AddTo(this);
            trigger.OnPointerExit.Subscribe(OnPointerExit).AddTo(this);
        }

        public void SetUp(GoodCategoryModel category)
        {
            this.category = category;
            UpdateTrend();
            PrepareUpdate();
        }

        void PrepareUpdate()
        {
            RXService.Interval(5, true)
                .Subscribe(_ => UpdateTrend())
                .AddTo(this);
        }

        void OnPointerEnter(PointerEventData eventData)
        {
            // Nothing is shown when the service returns no SimpleTooltip.
            TooltipsService.Get<SimpleTooltip>()?.Show(
                RectTransform,
                GetDisplayName(),
                GetTooltipDesc(),
                GetTooltipFootnote(),
                tooltipSettings.settings);
        }

        protected virtual string GetDisplayName()
        {
            return category.displayName.Text;
        }

        void OnPointerExit(PointerEventData eventData)
        {
            TooltipsService.Get<SimpleTooltip>()?.Hide(RectTransform);
        }

        protected void UpdateTrend()
        {
            UpdateValues();
            UpdateIndicator();
        }

        void UpdateValues()
        {
            currentAmount = GetAmount();
            periodAverage = GetAverageAmount();
        }

        protected virtual int GetAmount() =>
            TrendsService.GetCategoryAmount(category.Name);

        protected virtual int GetAverageAmount() =>
            TrendsService.GetCategoryAverageAmount(category.Name, periodAverageTime);

        void UpdateIndicator()
        {
            var sprite = GetTrendIcon();
            icon.sprite = sprite;
            // The image hides itself when the chosen sprite is unassigned in the inspector.
            icon.enabled = sprite != null;
        }

        Sprite GetTrendIcon()
        {
            // Shows stagnation while GameTime is below minSecToShow, whatever the amounts are.
            if (GameTime < minSecToShow)
                return stagnationSprite;

            // With a threshold of 4: current 10 against an average of 7 differs by 3 and shows
            // stagnation, current 12 shows a rise and current 3 shows a drop.
            if (Mathf.Abs(currentAmount - periodAverage) < minDiffrenceForTrend)
                return stagnationSprite;

            // With a positive threshold, equal amounts never reach this check. With a threshold of
            // 0 or less, they show a drop.
            if (currentAmount <= periodAverage)
                return dropSprite;

            return riseSprite;
        }

        string GetTooltipDesc()
        {
            // Passes the cached current amount and period average as format arguments to the
            // localized description.
            return GetText(
                "GameUI_GoodsHUD_CategoryTrends_TooltipDescription",
                currentAmount,
                periodAverage);
        }
        
        string GetTooltipFootnote()
        {
            // Inserts the GetLMBText display string into the category description key.
            return GetText(
                "GoodCategory_Desc",
                InputService.GetLMBText());
        }
        
        void EditorSetUp()
        {
            this.EnsureComponent(tooltipSettings, out tooltipSettings);
            this.EnsureComponent(icon, out icon);
            this.EnsureComponent(trigger, out trigger, index: 1);
        }
    }
}
