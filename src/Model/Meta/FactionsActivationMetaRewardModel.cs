/*
 * A simple perk reward that unlocks the configured faction through MetaPerksService. It can only
 * be drawn early in a profile's history.
 */
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Factions Activation")]
	public class FactionsActivationMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		[SerializeField]
		private FactionModel faction;

		protected override void OnConsume() {
			SO.MetaPerksService.UnlockFaction( faction );
		}

		/// <summary>
		/// Drawable while fewer than four games are finished: with 3 finished it returns true, with
		/// 4 it returns false.
		/// </summary>
		public override bool CanBeDrawn() => SO.MetaStateService.Stats.gamesFinished < 4;
	}
}
