/*
 * An essential building reward that records the building under the configured race, using AddSafe
 * on essentialRacialBuildings, instead of in the general essential list.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Essential Racial Building")]
	public class EssentialRacialBuildingMetaRewardModel : EssentialBuildingMetaRewardModel {
		[SerializeField]
		private RaceModel race;
		
		
		protected override void AddAsEssential() {
			SO.MetaStateService.Content.essentialRacialBuildings.AddSafe( race.Name, building.Name );
		}
	}
}
