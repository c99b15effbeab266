/*
 * Adds the inherited amount to globalCapacityBonus on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Global Capacity")]
	public class GlobalCapacityMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.globalCapacityBonus += amount;
		}
	}
}
