/*
 * Adds amount to the shared water tank capacity bonus on apply and removes it on remove.
 * Extractors and rain catchers are the buildings reported as impacted, and an amount above zero
 * counts as positive.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Water Tanks Capacity")]
    public class BonusWaterTanksCapacityEffectModel : BaseAmountEffectModel
    {
        public override bool IsPositive => amount > 0;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusWaterTanksCapacity += amount;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusWaterTanksCapacity -= amount;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return building is ExtractorModel || building is RainCatcherModel;
        }
    }
}
