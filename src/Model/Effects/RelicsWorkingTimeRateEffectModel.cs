/*
 * Changes the working time rate of relics by amount. The null check on relicsLabel chooses between
 * filtering by dangerousOnly and targeting that label, and remove mirrors apply with the negated
 * amount, so the label must be the same at both times. The description shows GetAmountText, which
 * here is the raw percentage with both GetPercentage flags false, and the colour follows amount
 * through GetAmountColor.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Relics Working Time Rate" )]
	public class RelicsWorkingTimeRateEffectModel : EffectModel
	{
		public float amount;
		/// <summary>
		/// Read only when relicsLabel is null.
		/// </summary>
		public bool dangerousOnly;
		[AllowedNull]
		public LabelModel relicsLabel;

		public override bool IsPerk => true;
		public override bool IsPositive => amount > 0;

		protected override string FormatedDescription =>
			TryFormat( description.Text, GetAmountText() );

		protected override string GetDescriptionInfo => "{0} - amount as %";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			if ( relicsLabel == null )
				SO.EffectsService.GrantRelicsWorkingRate( amount, dangerousOnly );
			else
				SO.EffectsService.GrantRelicsWorkingRate( amount, relicsLabel );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			if ( relicsLabel == null )
				SO.EffectsService.GrantRelicsWorkingRate( -amount, dangerousOnly );
			else
				SO.EffectsService.GrantRelicsWorkingRate( -amount, relicsLabel );
		}

		public override string GetAmountText() => GetPercentage( amount, false, false );
		public override float GetFloatAmount() => amount;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => GetAmountColor( amount, false );
		public override bool HasImpactOn( BuildingModel building ) => false;
	}
}
