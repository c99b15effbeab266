/*
 * Adds the inherited amount to bonusGracePeriod on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Grace Period")]
	public class GracePeriodMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.bonusGracePeriod += amount;
		}
	}
}
