/*
 * Adds amount to the shared hearth sacrifice time rate on apply and subtracts it on removal, so
 * paired calls cancel. An amount above zero is positive. The effect uses the fuel-rate colour, the
 * same one the fuel rate effect uses, and only hearths are reported as affected.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Hearth Sacrafice Rate")]
    public class HearthSacraficeTimeEffectModel : EffectModel
    {
        public float amount;

        public override bool IsPerk => true;

        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.hearthSacraficeTimeRate += amount;

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.hearthSacraficeTimeRate -= amount;

        /// <summary>
        /// Both texts make the same GetPercentage(amount, false, false) call, so the description
        /// and the amount text always match.
        /// </summary>
        public override string GetAmountText() => GetPercentage(amount, false, false);

        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        public override float GetFloatAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorFuelRate;

        public override bool HasImpactOn(BuildingModel building) => building is HearthModel;
    }
}
