/*
 * A simple perk reward that sets the custom game flag in the meta perk state when consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Custom Game Enabled")]
	public class CustomGameMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.customGameEnabled = true;
		}
	}
}
