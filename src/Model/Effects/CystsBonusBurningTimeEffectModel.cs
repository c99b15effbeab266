/*
 * Adds amount to the shared bonusCystBurningTime in game state on apply and subtracts it on
 * remove. A negative amount counts as positive, and the effect is offered only while the blight is
 * active.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Cysts Bonus Burning Time")]
    public class CystsBonusBurningTimeEffectModel : EffectModel
    {
        public float amount;
        public override bool IsPerk => true;
        public override bool IsPositive => amount < 0;
        protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());
        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.StateService.Effects.bonusCystBurningTime += amount;

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.StateService.Effects.bonusCystBurningTime -= amount;

        public override string GetAmountText() => amount.ToString();
        /// <summary>
        /// The format has positive, negative and zero sections: the negative section has no minus
        /// sign and the zero section is empty. As a result, 5 and -5 both print 5, and 0 prints an
        /// empty string.
        /// </summary>
        public override string GetRawAmountText() => string.Format("{0:0;0;}", amount);
        public override float GetFloatAmount() => amount;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => GetAmountColor(amount, true);

        protected override bool Fits() => base.Fits() && SO.ConditionsService.IsBlightActive();

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
