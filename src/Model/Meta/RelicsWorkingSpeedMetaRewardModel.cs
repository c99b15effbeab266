/*
 * Adds the inherited amount to relicsWorkingSpeedBonusRate on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Relics Working Speed")]
	public class RelicsWorkingSpeedMetaRewardModel : BasePercentageMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.relicsWorkingSpeedBonusRate += amount;
		}
	}
}
