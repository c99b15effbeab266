/*
 * Adds amount to the bonus trade route reward counter on apply and subtracts it on remove, so the
 * two calls cancel. The effect is offered only when the trade routes service reports that its
 * content fits, and it counts as positive only when amount is above zero.
 */
using UnityEngine;

namespace Rendania.Model.Effects
{

    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Trade Routes Bonus Rewards")]
    public class TradeRoutesBonusRewardsEffectModel : EffectModel
    {
        public int amount = 1;
        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription => TryFormat(description.Text, amount);

        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.StateService.Effects.bonusTradeRoutesRewards += amount;

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => SO.StateService.Effects.bonusTradeRoutesRewards -= amount;

        public override string GetAmountText() => amount.ToString();
        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => GetAmountColor(amount, false);

        public override bool HasImpactOn(Buildings.BuildingModel building) => false;

        /// <summary>
        /// Both the base draw check and the trade routes content check must pass.
        /// </summary>
        public override bool CanBeDrawn()
            => base.CanBeDrawn() && SO.TradeRoutesService.IsTradeRoutesContentFitting();
    }
}
