/*
 * Adds the inherited amount to globalExtraProductionChanceBonus on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Global Extra Production Chance")]
	public class GlobalExtraProductionChanceMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.globalExtraProductionChanceBonus += amount;
		}
	}
}
