/*
 * Applying this perk stores its generation config as the effects service's map generation override
 * value, replacing whatever value was set before. It shows no amount text and reports no impact on
 * any building.
 */
using Rendania.Controller.Generator;
using Rendania.Buildings;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Override Map Generation" )]
	public class OverrideMapGenerationEffectModel : EffectModel
	{
		public BiomGenerationModel generationConfig;

		public override bool IsPerk => true;

		public override string GetAmountText() => null;
		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.MapGenerationOverride.Value = generationConfig;
		}

		protected override Color GetTypeColor() => GetDefaultColor();
		public override bool HasImpactOn( BuildingModel building ) => false;
	}
}
