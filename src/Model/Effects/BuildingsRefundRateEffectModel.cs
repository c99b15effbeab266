/*
 * Adds amount to the shared building refund rate bonus on apply and subtracts it on remove, using
 * the rate base for percentage text and color. It impacts no building, and a rate above zero
 * counts as positive.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Buildings Refund Rate")]
    public class BuildingsRefundRateEffectModel : BaseRateAmountEffectModel
    {
        public override bool IsPositive => amount > 0f;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusBuildingsRefundRate += amount;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusBuildingsRefundRate -= amount;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }
    }
}
