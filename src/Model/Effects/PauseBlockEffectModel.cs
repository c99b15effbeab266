/*
 * Blocks pausing while it is applied. Apply and remove both pass the effect's Name to the effects
 * service, so the block is registered and cleared under that name and both calls must see the same
 * Name.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Pause Block" )]
	public class PauseBlockEffectModel : EffectModel
	{
		public override bool IsPerk => true;

		public override bool IsPositive => false;

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.BlockPause( Name );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.EffectsService.RemovePauseBlock( Name );
		}

		public override string GetAmountText() => null;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		public override bool HasImpactOn( BuildingModel building ) => false;
		/// <summary>
		/// Uses a dedicated settings colour instead of one derived from an amount.
		/// </summary>
		protected override Color GetTypeColor() => SO.Settings.RewardColorPauseBlock;
	}
}
