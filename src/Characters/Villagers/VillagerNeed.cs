/*
 * Base for villager needs; a need counts as fulfilled while its resolve effect is in the
 * villager's state.
 */
using Rendania.Model;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
	public abstract class VillagerNeed : Serviceable
	{
		public abstract void UpdateStatus(Villager villager);

		protected bool IsFulfilled(Villager villager, NeedModel need) =>
			villager.state.resolveEffects.ContainsKey(need.effect.Name);
	}
}
