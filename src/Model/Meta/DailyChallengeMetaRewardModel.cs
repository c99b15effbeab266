/*
 * A simple perk reward that sets the daily challenge flag in the meta perk state when consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenuAttribute(menuName = "Rendania/Meta Rewards/Daily Challenge Enabled")]
	public class DailyChallengeMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.dailyChallengeEnabled = true;
		}
	}
}
