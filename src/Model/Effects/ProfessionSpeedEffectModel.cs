/*
 * Changes a profession's working speed by amount, which comes from the rate base class: apply
 * grants it under the profession's Name, and remove grants its negation. GetAmountText returns the
 * raw percentage with both GetPercentage flags false, and that same text fills the description.
 */
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Profession Speed" )]
	public class ProfessionSpeedEffectModel : BaseRateAmountEffectModel
	{
		/// <summary>
		/// Must be set, because the description, apply and remove all read its name without a null
		/// check.
		/// </summary>
		public ProfessionModel profession;

		public override bool IsPositive => amount > 0;

		/// <summary>
		/// The percentage text that GetAmountText returns goes into {1}.
		/// </summary>
		protected override string FormatedDescription => TryFormat( description.Text,
			profession.displayName.Text, GetAmountText() );

		protected override string GetDescriptionInfo => "{0} - profession name, {1} - amount as %";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.GrantProfessionSpeed( profession.Name, amount );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.GrantProfessionSpeed( profession.Name, -amount );
		}

		public override string GetAmountText() => GetPercentage( amount, false, false );

		/// <summary>
		/// Relics are excluded even when their Profession matches.
		/// </summary>
		public override bool HasImpactOn( Buildings.BuildingModel building ) => building switch
		{
			Buildings.RelicModel _ => false,
			_ => building.Profession == profession
		};
	}
}
