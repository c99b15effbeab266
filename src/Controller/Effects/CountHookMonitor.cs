using System;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
/// <summary>
/// A monitor of a whole number that the game keeps, read again every second unless the monitor names the
/// event that changes it.
/// </summary>
public abstract class CountHookMonitor<T> : HookMonitor<T, CountTracker<T>> where T : HookLogic {
	protected abstract int GetValue(T model);

	protected virtual IDisposable OnChange(Action update) => RXService.Interval(1, true).Subscribe(_ => update());

	protected override void AddHandle(CountTracker<T> tracker) {
		tracker.handle.Add(OnChange(() => tracker.SetAmount(GetValue(tracker.model))));
	}

	protected override CountTracker<T> CreateTracker(HookState state, T model, HookedEffectModel effectModel, HookedEffectState effectState) {
		return new CountTracker<T>(state, model, effectModel, effectState);
	}

	protected override void InitValue(CountTracker<T> tracker) {
		tracker.SetAmount(GetValue(tracker.model));
	}

	protected override int GetInitValueFor(T model) => GetValue(model);

	protected override int GetInitProgressFor(T model) => GetValue(model) % model.GetIntAmount();

	protected override int GetFiredAmountPreviewFor(T model) => GetValue(model) / model.GetIntAmount();
}
}
