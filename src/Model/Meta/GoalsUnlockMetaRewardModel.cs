/*
 * A simple perk reward that sets the goals flag in the meta perk state when consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Goals Unlock")]
	public class GoalsUnlockMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.goalsEnabled = true;
		}

	}
}
