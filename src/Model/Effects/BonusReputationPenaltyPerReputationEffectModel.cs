/*
 * Raises a shared float modifier, bonusReputationPenaltyPerReputation, by amount on apply and
 * lowers it by the same amount on remove. It shows no amount text, only a one-decimal raw value
 * inside the description, and picks one of two settings colors by the sign of amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Bonus Reputation Penalty Per Reputation")]
    public class BonusReputationPenaltyPerReputationEffectModel : EffectModel
    {
        public override bool IsPerk => true;

        public override bool IsPositive => amount < 0;
        
        public float amount = 0.1f;
                                                                       
        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusReputationPenaltyPerReputation += amount;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusReputationPenaltyPerReputation -= amount;
        }

        public override string GetAmountText()
        {
            return null;
        }

        public override string GetRawAmountText()
        {
            // Both sections print one decimal with no sign, so 0.1 gives "0.1" and -0.5 gives
            // "0.5".
            return amount.ToString("0.0;0.0;");
        }

        public override float GetFloatAmount()
        {
            return amount;
        }

        protected override Sprite GetDefaultIcon()
        {
            return overrideIcon;
        }

        protected override Color GetTypeColor()
        {
            // Zero and negative amounts both get the common negative color.
            return amount > 0f ? 
                SO.Settings.RewardColorPositiveReputation : 
                SO.Settings.RewardColorCommonNegative;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }
    }
}
