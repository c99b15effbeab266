/*
 * Adds the inherited amount to bonusTradeRoutesLimit on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trade Routes Limit")]
	public class TradeRoutesLimitMetaReward : BaseFlatMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.bonusTradeRoutesLimit += amount;
		}
	}
}
