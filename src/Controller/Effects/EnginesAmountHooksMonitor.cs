/*
 * Polls the tracker on a recurring RXService interval and seeds it by running the same update once
 * at setup. The count of matching workshops is therefore applied immediately and then kept
 * refreshed.
 */
using Rendania.Buildings;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class EnginesAmountHooksMonitor : HookMonitor<EnginesAmountHook, EnginesAmountTracker> {
	protected override void AddHandle(EnginesAmountTracker tracker) {
		tracker.handle.Add(RXService.Interval(1, true).Subscribe(_ => tracker.Update()));
	}

	protected override EnginesAmountTracker CreateTracker(
		HookState state,
		EnginesAmountHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new EnginesAmountTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(EnginesAmountTracker tracker) {
		tracker.Update();
	}
}
}
