/*
 * Adds the inherited amount to bonusReputationRewardsPicks on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Reputation Reward Pick")]
	public class ReputationRewardPicksMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.bonusReputationRewardsPicks += amount;
		}
	}
}
