/*
 * Adds amount to the shared bonus grace period on apply and subtracts it on removal, so each pair
 * cancels. The effect is positive only for an amount above zero, shows no amount text and picks
 * its colour from the amount's sign.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Grace Period")]
    public class GracePeriodEffectModel : EffectModel
    {
        /// <summary>
        /// Defaults to 1. A negative value lowers the bonus and makes the effect negative.
        /// </summary>
        public int amount = 1;

        public override bool IsPerk => true;

        public override bool IsPositive => amount > 0;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.bonusGracePeriod += amount;
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.bonusGracePeriod -= amount;
        }

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => GetAmountColor(amount, false);

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
