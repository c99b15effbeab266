/*
 * Each update treats a villager as fed when any hunger-solving need already has its resolve
 * effect, and then clears hunger and grants food perks. Otherwise one unit of any permitted food
 * is eaten, plus rolled extras. If no food exists, the hunger effect is added once per the hunger
 * multiplier. Each single consumption can be skipped by a no-consumption roll, in which case no
 * food leaves storage.
 */
using Rendania.Model;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
	public class Hunger : VillagerNeed
	{
		public override void UpdateStatus(Villager villager)
		{
			if (HaveEatenAnything(villager))
			{
				villager.RemoveEffect(villager.raceModel.hungerEffect);
				ApplyFoodStatus(villager);
				return;
			}

			var available = GoodsService.GetAnyPermitedFood(villager.raceModel, 1);
			if (!available.IsNone())
			{
				Eat(villager, available);
				return;
			}

			// Stacks the hunger effect, so a multiplier of 2 adds it twice.
			for (var i = 0; i < EffectsService.GetHungerMultiplier(); i++)
				villager.AddEffect(villager.raceModel.hungerEffect);
		}

		private bool HaveEatenAnything(Villager villager)
		{
			foreach (var need in villager.raceModel.needs)
				if (need.category.solveHunger && IsFulfilled(villager, need))
					return true;

			return false;
		}

		private void Eat(Villager villager, Good food)
		{
			Consume(food);
			ConsumeExtra(villager);
			ApplyFoodStatus(villager);
		}

		private void Consume(Good food)
		{
			if (RNG.Roll(EffectsService.GetChanceForNoConsumption(Settings.resolveConfig.foodCategory.Name)))
				return;

			StorageService.Remove(food, StorageOperationType.Consumption);
		}

		private void ConsumeExtra(Villager villager)
		{
			var count = GetExtraConsumptionsCount(villager);
			for (var i = 0; i < count; i++)
			{
				var food = GoodsService.GetAnyPermitedFood(villager.raceModel, 1);
				if (!food.IsNone())
					Consume(food);
			}
		}

		private int GetExtraConsumptionsCount(Villager villager)
		{
			var chance = EffectsService.GetChanceForExtraConsumption(villager, Settings.resolveConfig.foodCategory.Name);
			// The whole part of the chance gives guaranteed extras and the fraction is rolled
			// once, e.g. 1.3 gives one extra plus a 0.3 chance of a second.
			return (int) chance + (RNG.Roll(chance % 1.0f) ? 1 : 0);
		}

		private void ApplyFoodStatus(Villager villager)
		{
			villager.RemoveEffect(villager.raceModel.hungerEffect);
			NeedsService.GrantPerksForFood(villager);
		}
	}
}
