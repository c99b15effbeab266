/*
 * Adds amount to the shared hearth-range bonus on apply and subtracts it on remove. Only hearths
 * are reported as impacted, and an amount above zero counts as positive.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Bonus Hearth Range")]
    public class BonusHearthRangeEffectModel : BaseAmountEffectModel
    {
        public override bool IsPositive => amount > 0;
        protected override bool HasAmountInfo => true;
        /// <summary>
        /// Extra editor info, shown because HasAmountInfo is true here; the text limits the bonus
        /// to use as an early modifier.
        /// </summary>
        protected override string GetAmountInfo => "Supported only as early modifier";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusHearthRange += amount;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusHearthRange -= amount;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return building is HearthModel;
        }
    }
}
