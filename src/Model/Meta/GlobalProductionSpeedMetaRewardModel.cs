/*
 * Adds the inherited amount to globalProductionSpeedBonusRate on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Global Production Speed")]
	public class GlobalProductionSpeedMetaRewardModel : BasePercentageMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.globalProductionSpeedBonusRate += amount;
		}
	}
}
