/*
 * Adds the inherited amount to globalSpeedBonusRate on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Villagers Speed")]
	public class VillagersSpeedMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.globalSpeedBonusRate += amount;
		}
	}
}
