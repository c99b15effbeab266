/*
 * Shifts the shared bonus hearth corruption rate by amount while active, adding on apply and
 * subtracting on removal. A lower rate counts as positive, so IsPositive tests amount < 0 and the
 * colour uses the inverted flag. It is offered only while blight is active, and no building is
 * reported as affected.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Hearth Corruption")]
    public class HearthCorruptionRateEffectModel : EffectModel
    {
        public float amount;

        public override bool IsPerk => true;

        public override bool IsPositive => amount < 0;

        /// <summary>
        /// The description gets GetAmountText, the unsigned percentage form. This effect defines no
        /// separate raw text.
        /// </summary>
        protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());

        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.bonusHearthCorruptionRate += amount;

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.StateService.Effects.bonusHearthCorruptionRate -= amount;

        public override string GetAmountText() => GetPercentage(amount, false, false);

        public override float GetFloatAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => GetAmountColor(amount, true);

        protected override bool Fits() => base.Fits() && SO.ConditionsService.IsBlightActive();

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
