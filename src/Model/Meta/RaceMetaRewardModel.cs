/*
 * Unlocks a race by adding its name to meta content races, without duplicates, and then rebuilds
 * embark bonuses.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Race")]
	public class RaceMetaRewardModel : MetaRewardModel {
		public RaceModel race;
		public Sprite previewIcon;

		public override string DisplayName => race.displayName.Text;
		public override string Description => race.description.Text;
		public override Sprite Icon => race?.icon;
		public override bool IsPerk => true;

		protected override void OnConsume() {
			if( !SO.MetaStateService.Content.races.Contains( race.Name ) ) {
				SO.MetaStateService.Content.races.Add( race.Name );
			}
			// The rebuild runs even when the race was already unlocked.
			SO.MetaStateService.RebuildEmbarkBonuses();
		}

		public override string GetAmountText() => null;
	}
}
