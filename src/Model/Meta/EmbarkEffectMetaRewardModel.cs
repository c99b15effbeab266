/*
 * Grants an effect at embark. Consumption records this reward's name and the effect's name in meta
 * content, then rebuilds embark bonuses. The reward is skipped if its effect is missing from
 * settings, and it applies at most once per reward name.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Embark Effect")]
	public class EmbarkEffectMetaRewardModel : MetaRewardModel {
		public EffectModel effect;
		public Vector2Int costRange = new Vector2Int( 1, 3 );
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => GetText( displayName.key, effect.DisplayName, effect.Description );
		public override string Description => GetText( description.key, effect.DisplayName, effect.Description );
		public override Sprite Icon => effect?.GetIcon();
		public override bool IsPerk => true;

		protected override void OnConsume() {
			if( !SO.Settings.ContainsEffect( effect.Name ) ) {
				Log.Error( $"{effect.Name} is inactive but set as a reward!" );
				return;
			}

			// The guard is keyed on this reward's name, not on the effect's name. Two reward
			// assets naming the same effect would therefore each add it to embarkEffects.
			if( SO.MetaStateService.Content.embarkEffectsMetaRewards.Contains( Name ) ) {
				return;
			}


			SO.MetaStateService.Content.embarkEffectsMetaRewards.Add( Name );
			SO.MetaStateService.Content.embarkEffects.Add( effect.Name );
			// The rebuild runs only after both lists are updated, so it sees the new entries.
			SO.MetaStateService.RebuildEmbarkBonuses();
		}

		public override string GetAmountText() => null;
	}
}
