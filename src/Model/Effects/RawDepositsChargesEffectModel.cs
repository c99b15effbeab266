/*
 * Adds separate charge bonuses for small and large deposits to the effects state on apply and
 * subtracts the same values on remove. IsPositive looks only at smallAmount, while GetIntAmount
 * reports largeAmount.
 */
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Raw Deposits Charges" )]
	public class RawDepositsChargesEffectModel : EffectModel
	{
		/// <summary>
		/// The defaults give small deposits 2 extra charges and large deposits 10.
		/// </summary>
		public int smallAmount = 2;
		public int largeAmount = 10;

		public override bool IsPerk => true;
		public override bool IsPositive => smallAmount > 0;
		protected override string FormatedDescription => TryFormat( description.Text,
			string.Format( "{0:0;0}", smallAmount ), string.Format( "{0:0;0}", largeAmount ) );
		protected override string GetDescriptionInfo => "{0} - small amount, {1} - large amount";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.smallDepositsChargesBonus += smallAmount;
			SO.StateService.Effects.largeDepositsChargesBonus += largeAmount;
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.smallDepositsChargesBonus -= smallAmount;
			SO.StateService.Effects.largeDepositsChargesBonus -= largeAmount;
		}

		public override string GetAmountText() => null;
		public override int GetIntAmount() => largeAmount;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorDepositsCharges;
		public override bool HasImpactOn( Buildings.BuildingModel building ) => false;
	}
}
