/*
 * Changes how many workers a profession can take: apply grants amount under the profession's Name,
 * and remove grants the negated amount. Relics are never counted as impacted, and any other
 * building is impacted when its Profession is the configured one.
 */
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Profession Capacity" )]
	public class ProfessionCapacityEffectModel : EffectModel
	{
		/// <summary>
		/// Must be set, because the description, apply and remove all read from it without a null
		/// check.
		/// </summary>
		public ProfessionModel profession;
		public int amount = 1;

		public override bool IsPerk => true;
		public override bool IsPositive => amount > 0;

		protected override string FormatedDescription => TryFormat( description.Text,
			profession.displayName.Text, amount );

		protected override string GetDescriptionInfo => "{0} - profession name, {1} - amount";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.GrantProfessionCapacity( profession.Name, amount );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.GrantProfessionCapacity( profession.Name, -amount );
		}

		/// <summary>
		/// The custom format always shows a sign: 2 gives "+2" and -1 gives "-1", while zero uses
		/// the first section and gives "+0".
		/// </summary>
		public override string GetAmountText() => string.Format( "{0:+0;-0}", amount );
		public override int GetIntAmount() => amount;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorProfessionCapacity;

		public override bool HasImpactOn( Buildings.BuildingModel building ) => building switch
		{
			Buildings.RelicModel _ => false,
			_ => building.Profession == profession
		};
	}
}
