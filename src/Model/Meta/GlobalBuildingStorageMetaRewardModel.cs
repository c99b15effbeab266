/*
 * Adds the inherited amount to globalBuildingStorageBonus on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Global Building Storage")]
	public class GlobalBuildingStorageMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.globalBuildingStorageBonus += amount;
		}
	}
}
