/*
 * Shows an unlocked meta reward in the result progression with its icon and name, using the base
 * unlock sound. While hovered, the slot shows the shared model tooltip for the reward. It hides
 * the tooltip on pointer exit or disable.
 */
using Rendania.Model.Meta;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD.Result
{
    public class MetaRewardProgressionSlot : ProgressionSlot, IPointerEnterHandler, IPointerExitHandler
    {
        private MetaRewardModel model;
        /// <summary>
        /// True from pointer enter until the tooltip is hidden; OnDisable checks it before calling
        /// Hide.
        /// </summary>
        private bool showingTooltip;

        public void Show(MetaRewardModel model)
        {
            this.model = model;
            // Stores the model first because the tooltip methods read it later on hover.
            Show(model.Icon, model.DisplayName);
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
            GetTooltip()?.Show(RectTransform, model.DisplayName, model.label.ToString(), model.Description, model.Icon);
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
            // A slot disabled while its tooltip is open hides the tooltip here.
            TryHidingTooltip();
        }
    }
}
