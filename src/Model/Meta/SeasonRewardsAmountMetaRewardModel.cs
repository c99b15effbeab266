/*
 * Adds the inherited amount to bonusSeasonRewardsAmount on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Season Rewards Amount")]
	public class SeasonRewardsAmountMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.bonusSeasonRewardsAmount += amount;
		}
	}
}
