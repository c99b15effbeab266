/*
 * Subtracts rather than adds: an amount of 10 lowers traderMerchandisePriceBonusRates by 10 on
 * every consumption.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trader Merchandise Price Reduction")]
	public class TraderMerchandisePriceReductionMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.traderMerchandisePriceBonusRates -= amount;
		}
	}
}
