/*
 * A simple perk reward that sets the timed orders flag in the meta perk state when consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Timed Orders Activation")]
	public class TimedOrdersMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.timedOrdersEnabled = true;
		}
	}
}
