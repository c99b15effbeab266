/*
 * Adds the inherited amount to tradersIntervalBonusRate on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trader Interval")]
	public class TraderIntervalMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.tradersIntervalBonusRate += amount;
		}
	}
}
