/*
 * Adds the inherited amount to rawDepositsChargesBonus on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Raw Deposits Charges")]
	public class RawDepositsChargesMetaRewardModel : BaseFlatMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.rawDepositsChargesBonus += amount;
		}
	}
}
