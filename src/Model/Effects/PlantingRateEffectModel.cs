/*
 * Adds amount to the shared planting speed value in the effects state on apply and subtracts it on
 * remove, and HasImpactOn counts only farms as affected. The amount is shown as a percentage:
 * GetAmountText passes true flags to GetPercentage, while the raw text used in the description
 * passes false flags.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Planting Rate" )]
	public class PlantingRateEffectModel : EffectModel
	{
		public float amount;

		public override bool IsPerk => true;
		public override bool IsPositive => amount > 0;

		/// <summary>
		/// Fills {0} of the localized description with the raw percentage text.
		/// </summary>
		protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
		protected override string GetDescriptionInfo => "{0} - amount as %";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.plantingSpeed += amount;
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StateService.Effects.plantingSpeed -= amount;
		}

		public override string GetAmountText() => GetPercentage( amount, true, true );
		public override string GetRawAmountText() => GetPercentage( amount, false, false );
		public override float GetFloatAmount() => amount;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorProductionSpeed;

		public override bool HasImpactOn( BuildingModel building ) 
			=> building is FarmModel;
	}
}
