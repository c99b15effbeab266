using UnityEngine;

namespace Rendania.Model.Meta {
	/// <summary>
	/// Percentage bonus, stacked additively.
	/// </summary>
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Newcommers Goods Rate")]
	public class NewcommersGoodsRateMetaRewardModel : BasePercentageMetaReward {
		protected override void OnConsume() {
			SO.MetaStateService.Perks.newcommersGoodsBonusRate += amount;
		}
	}
}
