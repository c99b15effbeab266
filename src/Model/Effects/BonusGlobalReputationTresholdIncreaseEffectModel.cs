/*
 * Shifts a global reputation threshold modifier in the effects state by amount on apply and back
 * on remove. It reuses the integer perk base for its text and description.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Bonus Global Reputation Treshold Increase")]
    public class BonusGlobalReputationTresholdIncreaseEffectModel : BaseAmountEffectModel
    {
        /// <summary>
        /// A negative amount counts as positive here, and GetTypeColor passes true to
        /// GetAmountColor in line with that.
        /// </summary>
        public override bool IsPositive => amount < 0;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusGlobalReputationTresholdIncrease += amount;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusGlobalReputationTresholdIncrease -= amount;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }

        protected override Color GetTypeColor()
        {
            return GetAmountColor(amount, true);
        }
    }
}
