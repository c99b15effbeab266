/*
 * Adds the inherited amount to traderSellPriceBonusRates on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trader Sell Price Rate")]
	public class TraderSellPriceMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.traderSellPriceBonusRates += amount;
		}
	}
}
