/*
 * Shows an unlocked goal in the result progression with its icon and name and the goal unlock
 * sound. While the pointer is over the slot, it shows the shared model tooltip for the goal. The
 * tooltip hides on pointer exit or when the slot is disabled.
 */
using Rendania.Model.Goals;
using Rendania.Model.Sound;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD.Result
{
    public class GoalProgressionSlot : ProgressionSlot, IPointerEnterHandler, IPointerExitHandler
    {
        private GoalModel model;
        /// <summary>
        /// Lets OnDisable hide the tooltip only when this slot opened it, so another slot's tooltip
        /// is left alone.
        /// </summary>
        private bool showingTooltip;

        public void Show(GoalModel model)
        {
            this.model = model;
            // Show must run before hovering, because ShowTooltip reads this model.
            Show(model.icon, model.displayName.Text);
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }

        private void ShowTooltip()
        {
            showingTooltip = true;
            // With no ModelTooltip from the service, nothing is shown, but the flag is still set.
            GetTooltip()?.Show(RectTransform, model.displayName.Text, model.label.ToString(), model.Description, model.icon);
        }

        private void HideTooltip()
        {
            GetTooltip()?.Hide(RectTransform);
            showingTooltip = false;
        }

        private ModelTooltip GetTooltip() => MB.TooltipsService.Get<ModelTooltip>();

        private void TryHidingTooltip()
        {
            if (!showingTooltip) return;
            HideTooltip();
        }

        private void OnDisable()
        {
            TryHidingTooltip();
        }

        protected override SoundModel GetSound() => MB.Sounds.GoalUnlock;
    }
}
