using UnityEngine;

namespace Rendania.Model.Meta {
	/// <summary>
	/// Permanent flag unlock.
	/// </summary>
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Mine Upgrade Unlock")]
	public class MineUpgradesUnlockMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.mineUpgradesEnabled = true;
		}
	}
}
