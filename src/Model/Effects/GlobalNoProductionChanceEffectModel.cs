/*
 * While active, adds amount to the shared global no-production-chance bonus and subtracts it on
 * removal. The description gets the raw percentage text with both flags false, while the amount
 * text sets both flags. Only production buildings are reported as affected.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Global No Production Chance")]
    public class GlobalNoProductionChanceEffectModel : BaseRateAmountEffectModel
    {
        /// <summary>
        /// A negative amount is treated as positive since it lowers the no-production chance.
        /// </summary>
        public override bool IsPositive => amount < 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - amount in %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.globalNoProductionChanceBonus += amount;
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.globalNoProductionChanceBonus -= amount;
        }

        public override string GetAmountText() => GetPercentage(amount, true, true);

        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        /// <summary>
        /// The true flag is used here and in other effects whose IsPositive tests amount &lt; 0, so
        /// the colour follows the same inverted sense.
        /// </summary>
        protected override Color GetTypeColor() => GetAmountColor(amount, true);

        public override bool HasImpactOn(BuildingModel building) => building.IsProductionBuilding;
    }
}
