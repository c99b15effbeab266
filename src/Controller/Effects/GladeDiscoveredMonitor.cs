using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts discovered glades, or only those of the minimal danger level and above.
/// </summary>
public class GladeDiscoveredMonitor : CountHookMonitor<GladeDiscoveredHook> {
	protected override int GetValue(GladeDiscoveredHook model) {
		return model.onlyMinLevel ? StatsService.CountDiscoveredGlades(model.minDangerLevel) : StatsService.CountDiscoveredGlades();
	}
}
}
