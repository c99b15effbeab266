/*
 * Shifts the shared fuel consumption speed by amount while active. Apply adds the value and
 * removal subtracts the same value, so each pair cancels. A negative amount counts as positive
 * because it lowers consumption.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Fuel Rate")]
    public class FuelRateEffectModel : EffectModel
    {
        public float amount;

        public override bool IsPerk => true;

        public override bool IsPositive => amount < 0;

        /// <summary>
        /// The description gets GetAmountText, the unsigned percentage form with both flags false.
        /// This effect defines no separate raw text.
        /// </summary>
        protected override string FormatedDescription =>
            TryFormat(description.Text, GetAmountText());

        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.fuelConsumptionSpeed += amount;

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.fuelConsumptionSpeed -= amount;

        public override string GetAmountText() => GetPercentage(amount, false, false);

        public override float GetFloatAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorFuelRate;

        /// <summary>
        /// Only hearths are reported as affected.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => building is HearthModel;
    }
}
