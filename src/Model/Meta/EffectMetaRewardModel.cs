/*
 * Unlocks an effect by adding its name to the meta content effects list. An effect missing from
 * settings is logged and skipped, and a repeat consumption adds no duplicate.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Effect Unlock")]
	public class EffectMetaRewardModel : MetaRewardModel {
		public EffectModel effect;

		public override string DisplayName => effect.DisplayName;
		public override string Description => effect.Description;
		/// <summary>
		/// Icon returns null for an unassigned effect, but DisplayName and Description dereference
		/// it directly.
		/// </summary>
		public override Sprite Icon => effect?.GetIcon();
		public override bool IsPerk => true;


		protected override void OnConsume() {
			if( !SO.Settings.ContainsEffect( effect.Name ) ) {
				Log.Error( $"{effect.Name} is inactive but set as a reward!" );
				return;
			}

			if( !SO.MetaStateService.Content.effects.Contains( effect.Name ) ) {
				SO.MetaStateService.Content.effects.Add( effect.Name );
			}
		}

		/// <summary>
		/// Unlock rewards show no amount.
		/// </summary>
		public override string GetAmountText() => null;
	}
}
