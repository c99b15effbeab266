/*
 * Adds the inherited amount to fuelConsumptionBonusRate on every consumption, so repeated
 * consumption stacks.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Fuel Rate")]
	public class FuelRateMetaRewardModel : BasePercentageMetaReward, IPreviewableModel {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.fuelConsumptionBonusRate += amount;
		}
	}
}
