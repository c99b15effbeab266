/*
 * A simple perk reward that sets the rainpunk flag in the meta perk state when consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Rainpunk")]
	public class RainpunkMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.rainpunkEnabled = true;
		}
	}
}
