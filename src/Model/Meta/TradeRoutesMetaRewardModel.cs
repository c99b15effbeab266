/*
 * A simple perk reward that sets the trade routes flag in the meta perk state when consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trade Routes")]
	public class TradeRoutesMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.tradeRoutesEnabled = true;
		}
	}
}
