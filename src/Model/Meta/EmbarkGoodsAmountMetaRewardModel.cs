/*
 * Adds the inherited amount to bonusEmbarkGoodsAmount on every consumption, then rebuilds embark
 * bonuses.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Embark Goods Amount")]
	public class EmbarkGoodsAmountMetaRewardModel : BasePercentageMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.bonusEmbarkGoodsAmount += amount;
			SO.MetaStateService.RebuildEmbarkBonuses();
		}
	}
}
