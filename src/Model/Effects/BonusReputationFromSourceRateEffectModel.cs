/*
 * Adds a bonus rate for one reputation change source through the effects service on apply and adds
 * its negation on remove. Unlike the rate base, it formats the description with the raw percentage
 * and uses a differently flagged percentage as its amount text.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Bonus Reputation From Source Rate")]
    public class BonusReputationFromSourceRateEffectModel : BaseRateAmountEffectModel
    {
        [SerializeField] private ReputationChangeSource source;

        public override bool IsPositive => amount > 0f;
        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount in %";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.AddBonusReputationFromSourceRate(source, amount);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            // Removal reuses the add method with the negated rate, so the pair cancels out only if
            // amount is unchanged between the two calls.
            SO.EffectsService.AddBonusReputationFromSourceRate(source, -amount);
        }

        public override string GetAmountText()
        {
            // Both flags are set here, while GetRawAmountText clears both, and the description
            // always uses that raw form.
            return GetPercentage(amount, true, true);
        }

        public override string GetRawAmountText()
        {
            return GetPercentage(amount, false, false);
        }

        protected override Color GetTypeColor()
        {
            return GetAmountColor(amount, false);
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }
    }
}
