/*
 * Adds the inherited amount to bonusTraderMerchSlots on every consumption, so repeated consumption
 * stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trader Merch Amount")]
	public class TraderMerchAmountMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.bonusTraderMerchSlots += amount;
		}
	}
}
