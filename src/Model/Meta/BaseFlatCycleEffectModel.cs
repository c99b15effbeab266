/*
 * A cycle effect driven by one signed integer amount, with an inspector-set icon and localized
 * texts; it counts as positive only when amount is above zero.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	public abstract class BaseFlatCycleEffectModel : CycleEffectModel {
		public int amount;
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override Sprite Icon => icon;
		public override bool IsPerk => true;
		public override bool ShowAsModifier => false;
		public override bool IsPositive => amount > 0;

		protected override string GetDescription() => GetText( description.key, GetRawAmountText() );
		public override string GetAmountText() => amount.ToString();
		/// <summary>
		/// The "0;0" format has no minus sign in its negative section, so amount -5 prints "5" here
		/// while GetAmountText gives "-5".
		/// </summary>
		public override string GetRawAmountText() => $"{amount:0;0}";
	}
}
