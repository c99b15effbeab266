/*
 * Applies a meta currency change: a positive amount adds the currency to the meta economy, and
 * zero or a negative amount removes the value from ToCurrencyAbs. Removing the effect does
 * nothing, so the currency change is never undone.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Cycle Effects/Currency")]
	public class CurrencyCycleEffectModel : BaseFlatCycleEffectModel {
		public MetaCurrencyRef currency;

		public override bool IsPerk => false;
		public override bool ShowAsModifier => false;

		protected override string GetDescription() => GetText(
			description.key, currency.currency.good.GetNameWithIcon(), GetRawAmountText() );

		protected override void OnApply() {
			if( amount > 0 ) {
				SO.MetaEconomyService.Add( currency.ToCurrency() );
			} else {
				SO.MetaEconomyService.Remove( currency.ToCurrencyAbs() );
			}
		}

		protected override void OnRemove() {
		}

		/// <summary>
		/// A positive amount can always be drawn; otherwise the economy must already hold the
		/// ToCurrencyAbs value, so a cost cannot be drawn when the player cannot pay it.
		/// </summary>
		public override bool CanBeDrawn() =>
			amount > 0 || SO.MetaEconomyService.Have( currency.ToCurrencyAbs() );

		public override string GetDrawLockReason() => GetText( "CycleEffect_BlockedReason_Currency",
			GetRawAmountText(), currency.currency.good.GetNameWithIcon() );
	}
}
