/*
 * Changes the chance of extra relic rewards by amount through the effects service. With no
 * relicLabel the change targets relics filtered by dangerousOnly, and otherwise it targets relics
 * with that label. Remove repeats the same branch with the negated amount, so relicLabel must not
 * change between apply and remove, or the two calls reach different targets.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Relics Extra Rewards Chance" )]
	public class RelicsExtraRewardsChanceEffectModel : EffectModel
	{
		public float amount = 0.0f;
		/// <summary>
		/// Read only when relicLabel is null.
		/// </summary>
		public bool dangerousOnly;
		[AllowedNull]
		public LabelModel relicLabel;

		public override bool IsPerk => true;
		public override bool IsPositive => amount > 0;
		/// <summary>
		/// The label object itself, possibly null, is passed as {1}, next to the raw percentage in
		/// {0}.
		/// </summary>
		protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText(), relicLabel );
		protected override string GetDescriptionInfo => "{0} - amount in %, {1} - label name";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			if ( relicLabel == null )
				SO.EffectsService.GrantRelicsExtraRewardsChance( amount, dangerousOnly );
			else
				SO.EffectsService.GrantRelicsExtraRewardsChance( amount, relicLabel );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			if ( relicLabel == null )
				SO.EffectsService.GrantRelicsExtraRewardsChance( -amount, dangerousOnly );
			else
				SO.EffectsService.GrantRelicsExtraRewardsChance( -amount, relicLabel );
		}

		public override string GetAmountText() => GetPercentage( amount, true, true );
		public override string GetRawAmountText() => GetPercentage( amount, false, false );
		public override float GetFloatAmount() => amount;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorCommonPositive;
		public override bool HasImpactOn( BuildingModel building ) => false;
	}
}
