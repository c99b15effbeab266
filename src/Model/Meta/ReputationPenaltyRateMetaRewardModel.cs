/*
 * Adds the inherited amount to reputationPenaltyBonusRate on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Reputation Penalty Rate")]
	public class ReputationPenaltyRateMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.reputationPenaltyBonusRate += amount;
		}
	}
}
