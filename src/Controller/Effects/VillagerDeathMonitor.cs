using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts the villagers who died, from the game's stats.
/// </summary>
public class VillagerDeathMonitor : CountHookMonitor<VillagerDeathHook> {
	protected override int GetValue(VillagerDeathHook model) => StateService.Stats.deadVillagers;
}
}
