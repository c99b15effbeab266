/*
 * For a building context, adds an extra visit by the configured trader and drops it again on
 * removal, keyed by the context id. Other context types are ignored both ways.
 */
using Rendania.Model.Trade;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Extra Trader")]
    public class ExtraTraderEffectModel : BaseSimpleEffectModel
    {
        public TraderModel trader;

        public override bool IsPositive => true;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            // Apply and removal use the same context check. A visit added for building id 7 is
            // removed by passing 7 to RemoveExtraVisit, which takes only the id and not the
            // trader.
            if (!IsSupportedContext(contextType, EffectContextType.Building))
                return;

            SO.TradeService.AddExtraVisit(trader, contextId);
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            if (!IsSupportedContext(contextType, EffectContextType.Building))
                return;

            SO.TradeService.RemoveExtraVisit(contextId);
        }

        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonPositive;
    }
}
