/*
 * Adds the inherited amount to farmingBonusRate on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Farming Rate")]
	public class FarmingRateMetaRewardModel : BasePercentageMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.farmingBonusRate += amount;
		}
	}
}
