/*
 * One need icon in a race's HUD panel. It shows the rounded average resolve impact of the need's
 * effect and the amount of goods, and greys the icon when the average rounds to zero. SetUp binds
 * the race and need, hides a tooltip still open from the previous binding, and runs Update once,
 * so the texts are current before the next frame; Unity then calls Update every frame. Pointer
 * enter and exit drive a shared RaceNeedTooltip, tracked by showingTooltip. A click opens the
 * recipes popup for the need's reference good.
 */
using Rendania.Characters;
using Rendania.Characters.UI;
using Rendania.Model;
using Rendania.Tutorial.Model;
using Rendania.View.Popups.Recipes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class RaceNeedSlot : GameMB, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text averageText;
        [SerializeField] private TMP_Text goodsText;
        [SerializeField] private UIHighlight highlight;
        [SerializeField] private RaceNeedSlotTutorialEffect tutorialEffect;

        private RaceModel race;
        private NeedModel need;
        /// <summary>
        /// True while this slot has shown the shared tooltip. It lets rebinding and disabling hide
        /// it only when this slot opened it.
        /// </summary>
        private bool showingTooltip;

        public void SetUp(RaceModel race, NeedModel need)
        {
            this.race = race;
            this.need = need;
            SetUpIcon();
            SetUpTutorialEffect();
            // Closes a tooltip left open while the slot is rebound, so it doesn't linger.
            TryHidingTooltip();
            Update();
        }

        private void SetUpIcon()
        {
            icon.sprite = need.presentation.GetIcon();
        }

        private void SetUpTutorialEffect()
        {
            tutorialEffect.SetUp(race);
        }

        private void Update()
        {
            var average = GetAverageImpact();
            UpdateTexts(average);
            UpdateIcon(average);
            UpdateHighlight();
        }

        private void UpdateTexts(int average)
        {
            var amountOfGoods = need.presentation.GetAmountFor(race);
            // Zero shows as empty text. An average of -2.6 arrives here as -3 and is formatted as
            // a counter.
            averageText.text = average != 0 ? RichTextService.GetFormatedCounter(average) : "";
            goodsText.text = amountOfGoods > 0 ? amountOfGoods.ToString() : "";
        }

        private void UpdateIcon(int average)
        {
            icon.material = average != 0 ? null : Prefabs.UIGreyscaleMaterial;
        }

        private void UpdateHighlight()
        {
            highlight.SwitchForceHighlight(ShouldHighlightBeActive());
        }

        /// <summary>
        /// Forced highlight means every villager of the race is affected by this need's effect. It
        /// is off during tutorials. It is also off with no villagers, where 0 impacted would
        /// otherwise equal 0 villagers.
        /// </summary>
        private bool ShouldHighlightBeActive()
        {
            if (TutorialService.IsActive())
            {
                return false;
            }

            if (VillagersService.GetRaceAmount(race.Name) == 0)
            {
                return false;
            }

            return ResolveService.GetAmountOfImpacted(race.Name, need.effect)
                   == VillagersService.GetRaceAmount(race.Name);
        }

        private int GetAverageImpact()
        {
            // Mathf.RoundToInt rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return Mathf.RoundToInt(
                ResolveService.GetAverageResolveImpact(race.Name, need.effect));
        }

        private void TryHidingTooltip()
        {
            if (showingTooltip)
            {
                HideTooltip();
            }
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Log.Info(GetDbgMSG());
            // Needs without a reference good only log on click. No sound plays and no popup opens.
            if (need.referenceGood == null)
            {
                return;
            }

            PlayRegularClickSound();
            OpenRecipesPopup();
        }

        private void OpenRecipesPopup()
        {
            GameBlackboardService.RecipesPopupRequested.OnNext(
                new RecipesPopupRequest(need.referenceGood, true));
        }

        private string GetDbgMSG()
        {
            return
                $"[DBG] Clicked {race.Name} {need.Name}. Avg: text->{averageText.text} active->{averageText.IsActive()} enabled->{averageText.enabled}";
        }

        private void ShowTooltip()
        {
            showingTooltip = true;
            GetTooltip()?.Show(RectTransform, race, need);
        }

        private void HideTooltip()
        {
            GetTooltip()?.Hide(need);
            showingTooltip = false;
        }

        private RaceNeedTooltip GetTooltip()
        {
            return TooltipsService.Get<RaceNeedTooltip>();
        }

        /// <summary>
        /// Hides the tooltip if the slot is disabled while hovered, since no pointer-exit will
        /// arrive then.
        /// </summary>
        private void OnDisable()
        {
            if (showingTooltip)
            {
                HideTooltip();
            }
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(tutorialEffect, out tutorialEffect);
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(averageText, out averageText, "AverageText");
            this.EnsureComponent(goodsText, out goodsText, "GoodsText");
            this.EnsureComponent(highlight, out highlight, "Icon/Highlight");
        }

    }
}
