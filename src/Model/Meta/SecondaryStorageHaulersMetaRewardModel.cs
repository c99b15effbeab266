/*
 * A simple perk reward that sets the secondary storage haulers flag in the meta perk state when
 * consumed.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Secondary Storage Haulers")]
	public class SecondaryStorageHaulersMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.secondaryStorageHaulersEnabled = true;
		}
	}
}
