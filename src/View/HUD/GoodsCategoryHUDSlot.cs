/*
 * A HUD slot for one goods category that shows its icon, a trend marker and the summed stored
 * amount of the category's discovered HUD goods. SetUp must run before the slot is used. It builds
 * the goods lists, registers SelfUpdate for the counter, and subscribes to good-discovered and
 * category-request events tied to this object's lifetime. Both clicks and matching category
 * requests pass the slot to the owner's click callback. The owner then marks the selection with
 * Pick and Unpick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Services;
using Rendania.Tutorial;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class GoodsCategoryHUDSlot : GameMB, ISlot
    {
        [SerializeField] Button button;
        [SerializeField] Image icon;
        [SerializeField] CounterText counter;
        [SerializeField] GoodsCategoryTrendMarker trendMarker;
        [SerializeField] UIHighlight[] highlights;

        GoodCategoryModel category;
        Action<GoodsCategoryHUDSlot> clickCallback;
        Action activationCallback;
        /// <summary>
        /// Set by Pick and cleared by Unpick. While it is set, category requests are ignored.
        /// </summary>
        bool isPicked;

        /// <summary>
        /// allGoods holds every HUD-flagged good in the category. currentGoods is the discovered
        /// subset that the counter sums and GetGoodsToShow returns.
        /// </summary>
        protected List<string> allGoods;
        protected List<string> currentGoods;

        void Start()
        {
            StartButton();
        }

        void StartButton()
        {
            // Start runs once per component, so the click listener is registered a single time,
            // however often SetUp is called.
            button.onClick.AddListener(OnClick);
        }

        public void SetUp(GoodCategoryModel category, Action<GoodsCategoryHUDSlot> clickCallback, Action activationCallback)
        {
            this.category = category;
            this.clickCallback = clickCallback;
            this.activationCallback = activationCallback;
            SetUpIcon();
            SetUpTrends();
            SetUpGoodsLists();
            SetUpUpdate(SelfUpdate, true);
            PrepareForEvents();
            // This must follow SetUpGoodsLists, which creates currentGoods. A category with
            // nothing discovered yet starts hidden until OnGoodDiscovered shows it.
            SetActive(currentGoods.Count > 0);
        }

        protected virtual void SetUpGoodsLists()
        {
            // Collects the names of this category's goods flagged for the HUD, in Settings order.
            allGoods = Settings.Goods
                .Where(g => g.category == category && g.isOnHUD)
                .ToNamesList();
            currentGoods = allGoods.Where(StorageService.WasDiscovered).ToList();
        }

        protected virtual void PrepareForEvents()
        {
            GameBlackboardService.OnGoodDiscovered
                .Subscribe(OnGoodDiscovered)
                .AddTo(this);

            GameBlackboardService.GoodsCategoryRequested
                .Where(IsMatchingCategory)
                .Subscribe(GoodsCategoryRequested)
                .AddTo(this);
        }

        void OnGoodDiscovered(string goodName)
        {
            // Discoveries of goods that are in another category or not shown on the HUD leave the
            // slot unchanged.
            if (!allGoods.Contains(goodName))
                return;

            currentGoods.Add(goodName);
            // The first discovery in a hidden slot shows it and notifies the owner through the
            // activation callback.
            if (!ActiveSelf)
                Show();
        }

        void GoodsCategoryRequested(GoodCategoryModel category)
        {
            // A slot that is already picked skips the callback, so a repeated request does not
            // select it again.
            if (isPicked)
                return;

            clickCallback(this);
        }

        public void Show()
        {
            Activate();
            activationCallback();
        }

        protected virtual void SetUpIcon()
        {
            icon.sprite = category.icon;
        }

        void SetUpTrends()
        {
            trendMarker.SetUp(category);
        }

        public void Pick()
        {
            isPicked = true;
            foreach (var highlight in highlights)
                highlight.Highlight();
        }

        public void Unpick()
        {
            isPicked = false;
            foreach (var highlight in highlights)
                highlight.Unhighlight();
        }

        void SelfUpdate()
        {
            UpdateCounter();
        }

        void UpdateCounter()
        {
            counter.Set(SumTrackedGoods());
        }

        int SumTrackedGoods()
        {
            // Sums the current stored amount of each discovered good. An empty list gives 0.
            return currentGoods.Sum(StorageService.GetAmount);
        }

        /// <summary>
        /// The base version looks the good up in Settings, so it matches any good of the category,
        /// including goods not flagged for the HUD.
        /// </summary>
        public virtual bool IsTracked(string goodName)
        {
            return IsMatchingCategory(Settings.GetGood(goodName).category);
        }

        public bool IsMatchingCategory(GoodCategoryModel category)
        {
            return this.category == category;
        }

        void OnClick()
        {
            clickCallback(this);
        }

        public List<string> GetGoodsToShow()
        {
            // Returns the list itself, so goods discovered later also appear in a reference held
            // by the caller.
            return currentGoods;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(trendMarker, out trendMarker, "TrendMarker");
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(counter, out counter, "Counter");
            this.EnsureArray(highlights, out highlights);
            // Slots start inactive, and SetUp decides whether they become visible.
            SetActive(false);
        }
    }
}
