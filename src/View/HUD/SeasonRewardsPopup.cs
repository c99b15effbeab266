/*
 * Shows the current cornerstone pick as effect slots, with a reroll button and the number of
 * rerolls left. The blackboard request opens it only while a pick exists; any change of picks,
 * such as a reroll, rebuilds the slots while it is open, and choosing a slot closes the popup
 * before handing the effect to the service.
 */
using System.Collections.Generic;
using Rendania.View.Popups;
using Rendania.View.UI.Wiki;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The waiting pick of cornerstones: one of its options is taken, or they are drawn anew while rerolls are left
    /// </summary>
    public class SeasonRewardsPopup : Popup
    {
        [SerializeField] List<WikiEffectSlot> slots;
        [SerializeField] Button rerollButton;
        [SerializeField] TMP_Text rerollsCounter;
        [SerializeField] Button closeButton;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            rerollButton.AddCallback(CornerstonesService.Reroll);
            GameBlackboardService.OnRewardsPopupRequested.Where(() => CornerstonesService.GetCurrentPick() != null).Subscribe(Show).AddTo(this);
            CornerstonesService.OnPicksChanged.Where(IsShown).Subscribe(SetUp).AddTo(this);
        }

        void Show()
        {
            SetUp();
            AnimateShow();
        }

        void SetUp()
        {
            var options = CornerstonesService.GetCurrentPick().options;
            for (var i = 0; i < options.Count; i++)
                GetOrCreate(slots, i).SetUp(Settings.GetEffect(options[i]), OnPicked);
            // Hides the slots past the option count, e.g. three options over four slots hides the
            // fourth.
            HideRest(slots, options.Count);

            var rerolls = StateService.Gameplay.cornerstonesRerollsLeft;
            // With no rerolls left the button is disabled, while the counter still shows 0.
            rerollButton.interactable = rerolls > 0;
            rerollsCounter.text = rerolls.ToString();
        }

        void OnPicked(WikiEffectSlot slot)
        {
            // Hiding first keeps a picks change raised by Pick from passing the IsShown filter, so
            // SetUp does not rebuild from a pick that may be gone.
            Hide();
            CornerstonesService.Pick(slot.Effect);
        }

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            EnsureArray(slots, out slots, "Content/Options");
            EnsureComponent(rerollButton, out rerollButton, "Content/RerollButton");
            EnsureComponent(rerollsCounter, out rerollsCounter, "Content/RerollButton/Counter");
            EnsureComponent(closeButton, out closeButton, "Content/CloseButton");
        }
    }
}
