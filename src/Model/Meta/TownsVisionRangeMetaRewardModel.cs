/*
 * Passes the inherited amount to MetaPerksService.GrantBonusTownsVision instead of writing a perk
 * field directly.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Towns Vision Range")]
	public class TownsVisionRangeMetaRewardModel : BaseFlatMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaPerksService.GrantBonusTownsVision( amount );
		}
	}
}
