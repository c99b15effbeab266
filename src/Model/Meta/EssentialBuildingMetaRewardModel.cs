/*
 * Makes a building essential. The building must exist in settings, or consumption logs an error
 * and returns. Otherwise the name goes through the AddAsEssential hook, forceUnlock can also add
 * it to the unlocked buildings list, and embark bonuses are rebuilt.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/EssentialBuilding")]
	public class EssentialBuildingMetaRewardModel : MetaRewardModel {
		public BuildingModel building;
		public bool forceUnlock;
		public LocaText displayName;
		public LocaText description;


		public override string DisplayName => GetText( displayName.key, building.displayName, building.Description );
		public override string Description => GetText( description.key, building.displayName, building.Description );
		public override Sprite Icon => building?.icon;
		public override bool IsPerk => true;

		protected override void OnConsume() {
			if( !SO.Settings.ContainsBuilding( building.Name ) ) {
				Log.Error( $"{building.Name} is inactive but set as a reward!" );
				return;
			}

			// This guard checks essentialBuildings no matter which collection an override of
			// AddAsEssential writes to.
			if( !SO.MetaStateService.Content.essentialBuildings.Contains( building.Name ) ) {
				AddAsEssential();
			}

			// Without forceUnlock the building is only marked essential and is not added to the
			// general buildings list.
			if( forceUnlock && !SO.MetaStateService.Content.buildings.Contains( building.Name ) ) {
				SO.MetaStateService.Content.buildings.Add( building.Name );
			}

			// The rebuild runs on every consumption that passes the settings check, even when
			// nothing was added.
			SO.MetaStateService.RebuildEmbarkBonuses();
		}


		/// <summary>
		/// This hook lets subclasses record the building somewhere other than essentialBuildings.
		/// </summary>
		protected virtual void AddAsEssential() {
			SO.MetaStateService.Content.essentialBuildings.Add( building.Name );
		}

		public override string GetAmountText() => null;
	}
}
