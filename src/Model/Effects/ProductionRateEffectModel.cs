/*
 * Changes the production rate of the one building set on the base class. Apply grants amount under
 * that building's Name and remove grants the negated amount, so the pair cancels out. The
 * description shows the building's display name and the raw percentage, the icon is the building's
 * own icon, and only that building counts as impacted.
 */
using Rendania.Buildings;
using Rendania.Tutorial;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Production Rate" )]
	public class ProductionRateEffectModel : BaseBuildingEffectModel
	{
		public float amount;

		public override bool IsPerk => true;
		public override bool IsPositive => amount > 0;

		protected override string FormatedDescription =>
			TryFormat( description.Text, building.displayName.Text, GetRawAmountText() );

		protected override string GetDescriptionInfo => "{0} - building name, {1} - amount in %";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.GrantBuildingProductionRate( building.Name, amount );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.GrantBuildingProductionRate( building.Name, -amount );
		}

		public override string GetAmountText() => GetPercentage( amount, true, true );
		public override string GetRawAmountText() => GetPercentage( amount, false, false );
		public override float GetFloatAmount() => amount;
		protected override Sprite GetDefaultIcon() => building.icon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorProductionSpeed;

		/// <summary>
		/// Compares the given building with the configured building by equality, so any other
		/// building model reports no impact.
		/// </summary>
		public override bool HasImpactOn( BuildingModel building ) 
			=> this.building == building;
	}
}
