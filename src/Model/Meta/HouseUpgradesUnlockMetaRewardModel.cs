/*
 * Enables upgrades for every configured house by adding each house name to housesWithUpgrades.
 */
using Rendania.Buildings;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/House Upgrade Unlock")]
	public class HouseUpgradesUnlockMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		[SerializeField]
		private HouseModel[] houses;

		protected override void OnConsume() {
			foreach( var house in houses ) {
				SO.MetaStateService.Perks.housesWithUpgrades.Add( house.Name );
			}
		}

		/// <summary>
		/// Drawable only if at least one listed house is already essential; an empty houses array
		/// returns false.
		/// </summary>
		public override bool CanBeDrawn() => houses.Any( h => SO.MetaStateService.Content.essentialBuildings.Contains( h.Name ) );
	}
}
