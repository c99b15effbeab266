/*
 * Adds amount to the shared global bonus capacity on apply and subtracts it on removal, so each
 * apply and remove pair leaves the total unchanged. The effect is positive only for an amount
 * above zero.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Global Capacity")]
    public class GlobalCapacityEffectModel : BaseAmountEffectModel
    {
        public override bool IsPositive => amount > 0;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.globalBonusCapacity += amount;
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.globalBonusCapacity -= amount;
        }

        /// <summary>
        /// Any building with a profession counts as affected, except hearths and relics.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) =>
            building.Profession != null && building is not HearthModel and not RelicModel;
    }
}
