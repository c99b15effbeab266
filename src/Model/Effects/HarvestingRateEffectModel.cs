/*
 * Adds amount to the shared harvesting speed on apply and subtracts it on removal, so stacked
 * effects undo exactly. It is positive for an amount above zero and shares the production-speed
 * colour with the global production rate effect. Only farms are reported as affected, the
 * buildings that effect leaves out.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Harvesting Rate")]
    public class HarvestingRateEffectModel : EffectModel
    {
        public float amount;

        public override bool IsPerk => true;

        public override bool IsPositive => amount > 0;

        /// <summary>
        /// The description gets the raw percentage (GetPercentage with both flags false), while the
        /// amount text sets both flags.
        /// </summary>
        protected override string FormatedDescription =>
            TryFormat(description.Text, GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.harvestingSpeed += amount;

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.harvestingSpeed -= amount;

        public override string GetAmountText() => GetPercentage(amount, true, true);

        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        public override float GetFloatAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorProductionSpeed;

        public override bool HasImpactOn(BuildingModel building) => building is FarmModel;
    }
}
