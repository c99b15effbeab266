/*
 * Adds the inherited amount to hearthSacraficeTimeBonusRate on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Hearth Sacrafice Rate")]
	public class HearthSacraficeTimeRateMetaRewardModel : BasePercentageMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.hearthSacraficeTimeBonusRate += amount;
		}
	}
}
