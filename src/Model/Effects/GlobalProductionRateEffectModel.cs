/*
 * A perk that adds amount to the shared global production rate bonus on apply and subtracts it on
 * removal. The description gets the raw percentage, while the amount text sets both GetPercentage
 * flags. The float amount is exposed for callers, and the production-speed colour is used whatever
 * the sign.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Global Production Rate")]
    public class GlobalProductionRateEffectModel : EffectModel
    {
        public float amount;

        public override bool IsPerk => true;

        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - amount in %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.globalProductionRateBonus += amount;

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.globalProductionRateBonus -= amount;

        public override string GetAmountText() => GetPercentage(amount, true, true);

        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        public override float GetFloatAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorProductionSpeed;

        /// <summary>
        /// Production buildings count as affected except farms. Farms are the only buildings the
        /// harvesting-rate effect reports as affected.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) =>
            building.IsProductionBuilding && building.IsNot<FarmModel>();
    }
}
