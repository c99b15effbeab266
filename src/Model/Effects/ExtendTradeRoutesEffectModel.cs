/*
 * When applied, this effect adds extra route offers to each trade town once per unit of amount. A
 * town whose offers have already reached the maximum is skipped. The effect can only be drawn
 * while trade-route content fits and no town would pass the configured extended-offer limit.
 * Removal does nothing, so the extra offers stay.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Extend Trade Routes")]
    public class ExtendTradeRoutesEffectModel : BaseAmountEffectModel
    {
        public override bool IsPerk => false;

        public override bool IsPositive => true;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            // With amount 2 and three towns, ExtendOfferExtra can run up to six times. The
            // max-offers check runs before every call, so a town that fills up on the first pass
            // is skipped on the second.
            for (int i = 0; i < amount; i++)
            {
                foreach (var tradeTown in SO.StateService.Trade.tradeTowns)
                {
                    if (SO.TradeRoutesService.ReachedMaxOffers(tradeTown))
                        continue;

                    SO.TradeRoutesService.ExtendOfferExtra(tradeTown);
                }
            }
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) { }

        public override bool HasImpactOn(BuildingModel building) => false;

        public override bool CanBeDrawn() =>
            base.CanBeDrawn() && SO.TradeRoutesService.IsTradeRoutesContentFitting() && CanExtend();

        /// <summary>
        /// Every town is checked against the config limit. With bonusRoutes 3, amount 2 and
        /// offersToExtended 4, the sum 5 is above 4, so the effect is not drawable. An empty town
        /// list returns true.
        /// </summary>
        bool CanExtend()
        {
            foreach (var tradeTown in SO.StateService.Trade.tradeTowns)
            {
                if (
                    tradeTown.bonusRoutes + amount
                    > SO.Settings.tradeRoutesConfig.offersToExtended
                )
                {
                    return false;
                }
            }

            return true;
        }
    }
}
