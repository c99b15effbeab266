/*
 * Adds amount to a shared counter of bonus timed orders in the effects state on apply and
 * subtracts the same amount on remove, so the two calls cancel only if amount is unchanged between
 * them. The perk counts as unlocked only when the base check passes and timed orders are enabled
 * in the meta perks state.
 */
using UnityEngine;
using Rendania.Buildings;
using Rendania.Model.Orders;
using Rendania.Tutorial;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Orders Bonus Timed Amount" )]
	public class OrdersBonusTimedAmountEffectModel : EffectModel
	{
		/// <summary>
		/// May be negative, and IsPositive follows its sign.
		/// </summary>
		public int amount = 1;
		/// <summary>
		/// When true, GetAmountText returns null instead of the number.
		/// </summary>
		public bool hideAmountText = true;

		public override bool IsPerk => true;
		public override bool IsPositive => amount > 0;

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.bonusTimedOrdersAmount += amount;
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.bonusTimedOrdersAmount -= amount;
		}

		public override string GetAmountText()
		{
			if ( hideAmountText )
				return null;

			return amount.ToString();
		}

		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => GetAmountColor( amount, false );
		public override bool HasImpactOn( BuildingModel building ) => false;
		public override bool IsUnlocked() => base.IsUnlocked()
		                                     && SO.MetaStateService.Perks.timedOrdersEnabled;
	}
}
