/*
 * Adds a flat amount to the shared hearth bonus HP on apply and subtracts it on removal, so
 * several copies stack and each one undoes only its own part. It can be drawn only while blight is
 * active, and only hearths are reported as affected.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Hearth Bonus HP")]
    public class HearthBonusHPEffectModel : EffectModel
    {
        [Tooltip("Flat amount. Stacks.")]
        public int amount = 5;

        public override bool IsPerk => true;

        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.hearthBonusHP += amount;

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.hearthBonusHP -= amount;

        /// <summary>
        /// With amount 5 the amount text is +5. The raw text's format has no sign in either
        /// section, so both 5 and -5 show as 5.
        /// </summary>
        public override string GetAmountText() => string.Format("{0:+0;‑0;}", amount);

        public override string GetRawAmountText() => string.Format("{0:0;0;}", amount);

        public override int GetIntAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => GetAmountColor(amount, false);

        /// <summary>
        /// Besides the base checks, the effect is offered only while the conditions service reports
        /// blight as active.
        /// </summary>
        protected override bool Fits() => base.Fits() && SO.ConditionsService.IsBlightActive();

        public override bool HasImpactOn(BuildingModel building) => building is HearthModel;
    }
}
