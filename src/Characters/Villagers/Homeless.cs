/*
 * Runs three steps in order on each update. A villager is evicted from a house with fewer than
 * zero places left, then moves into the best free house for their race if they have none or it has
 * a higher level. Then the race's homeless penalty is added or removed by whether they now have a
 * house; it runs last so it sees any move.
 */
using Rendania.Model;
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
	public class Homeless : VillagerNeed
	{
		public override void UpdateStatus(Villager villager)
		{
			KickFromCrowdedHouse(villager);
			LookForBetterHouse(villager);
			UpdateHouseEffect(villager);
		}

		private void KickFromCrowdedHouse(Villager villager)
		{
			if (villager.HaveHouse() && villager.GetHouse().GetPlacesLeft() < 0)
				villager.GetHouse().Leave(villager);
		}

		private void UpdateHouseEffect(Villager villager)
		{
			if (villager.raceModel.homelessPenalty == null)
				return;

			if (villager.HaveHouse())
				villager.RemoveEffect(villager.raceModel.homelessPenalty);
			else
				villager.AddEffect(villager.raceModel.homelessPenalty);
		}

		private void LookForBetterHouse(Villager villager)
		{
			var bestHouse = BuildingsFinderService.FindBestFreeHouse(villager.raceModel);
			if (bestHouse == null)
				return;

			if (!villager.HaveHouse())
				MoveIn(villager, bestHouse); 
			else if (bestHouse.model.level > GetHouse(villager).model.level)
			{
				GetHouse(villager).Leave(villager);
				MoveIn(villager, bestHouse); 
			}
		}

		private void MoveIn(Villager villager, House house)
		{
			house.Join(villager);
		}

		public House GetHouse(Villager villager)
		{
			// A house id of zero or below means no house.
			if (villager.state.house <= 0)
				return null;

			return BuildingsService.GetHouse(villager.state.house);
		}
	}
}
