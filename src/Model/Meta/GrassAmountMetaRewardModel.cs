/*
 * Adds the inherited amount to grassAmountBonusRatio on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Grass Amount")]
	public class GrassAmountMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.grassAmountBonusRatio += amount;
		}
	}
}
