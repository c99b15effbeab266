/*
 * While active, adds amount to the shared global extra-production-chance bonus and subtracts it on
 * removal. The description gets the raw percentage text (both GetPercentage flags false), while
 * the amount text sets both flags. An amount above zero is positive and gets the non-inverted
 * amount colour. Only production buildings are reported as affected.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Global Extra Production Chance")]
    public class GlobalExtraProductionChanceEffectModel : BaseRateAmountEffectModel
    {
        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - amount in %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.globalExtraProductionChanceBonus += amount;
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.StateService.Effects.globalExtraProductionChanceBonus -= amount;
        }

        public override string GetAmountText() => GetPercentage(amount, true, true);

        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        protected override Color GetTypeColor() => GetAmountColor(amount, false);

        public override bool HasImpactOn(BuildingModel building) => building.IsProductionBuilding;
    }
}
