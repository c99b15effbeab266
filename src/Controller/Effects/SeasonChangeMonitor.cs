using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
/// <summary>
/// Hands every change of season to the trackers; nothing is counted before the hook was added.
/// </summary>
public class SeasonChangeMonitor : HookMonitor<SeasonChangeHook, SeasonChangeTracker> {
	protected override void AddHandle(SeasonChangeTracker tracker) {
		tracker.handle.Add(CalendarService.OnSeasonChanged.Subscribe(tracker.OnSeasonChanged));
	}

	protected override SeasonChangeTracker CreateTracker(
		HookState state, SeasonChangeHook model, HookedEffectModel effectModel, HookedEffectState effectState
	) {
		return new SeasonChangeTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(SeasonChangeTracker tracker) {
	}
}
}
