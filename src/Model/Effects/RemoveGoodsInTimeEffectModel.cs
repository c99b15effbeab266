/*
 * Apply registers a timed goods removal entry in the effects state. The entry holds this model's
 * Name, the effect context and a first tick one interval after the current game time. This class
 * only adds that entry on apply and removes it on remove.
 */
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Remove Goods In Time" )]
	public class RemoveGoodsInTimeEffectModel : EffectModel
	{
		/// <summary>
		/// Goods taken per tick; a tick comes every interval seconds.
		/// </summary>
		public int amount = 10;
		public float interval = 10.0f;
		public GoodModel[] possibleGoods;

		public override bool IsPerk => true;
		public override bool IsPositive => false;

		protected override string FormatedDescription =>
			TryFormat( description.Text, GetRawAmountText(), interval.ToString() );

		protected override string GetDescriptionInfo => "{0} - amount, {1} - interval in sec";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.goodsToRemove.Add( new State.TimedGoodsEffectState()
			{
				model = Name,
				nextTick = GameTime + interval,
				contextType = contextType,
				contextModel = contextModel,
				contextId = contextId
			} );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			// Only the first entry with this Name is removed, so if the same model was applied
			// twice, one entry stays.
			var e = SO.StateService.Effects.goodsToRemove.Find( g => g.model == Name );
			SO.StateService.Effects.goodsToRemove.Remove( e );
		}

		public override string GetAmountText() => $"{amount}";
		/// <summary>
		/// Negative amounts print without their minus sign.
		/// </summary>
		public override string GetRawAmountText() => $"{amount:0;0;}";
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;
		public override bool HasImpactOn( Buildings.BuildingModel building ) => false;
	}
}
