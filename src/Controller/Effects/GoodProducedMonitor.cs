using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts the good's production from the game's stats: the goods made, or the cycles that made them.
/// </summary>
public class GoodProducedMonitor : CountHookMonitor<GoodProducedHook> {
	protected override int GetValue(GoodProducedHook model) => GetProduced(model.good.Name, model.cycles);

	public static int GetProduced(string good, bool cycles) {
		return cycles ? StatsService.GetProducedCycles(good) : StatsService.GetProducedAmount(good);
	}
}
}
