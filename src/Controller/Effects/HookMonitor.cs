using System.Collections.Generic;
using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Base for monitors: one per hook type, it gives each live hook of that type a tracker and feeds it the
/// events it counts. A hook that starts with the current value counts what already happened; any other
/// takes the current value as its base and counts from now.
/// </summary>
public abstract class HookMonitor<THook, TTracker> : Serviceable, IHookMonitor
	where THook : HookLogic
	where TTracker : HookTracker<THook> {

	readonly List<TTracker> trackers = new();

	protected abstract void AddHandle(TTracker tracker);
	protected abstract TTracker CreateTracker(HookState state, THook model, HookedEffectModel effectModel, HookedEffectState effectState);
	protected abstract void InitValue(TTracker tracker);

	protected virtual int GetInitValueFor(THook model) => 0;
	protected virtual float GetInitFloatValueFor(THook model) => 0f;
	protected virtual int GetInitProgressFor(THook model) => 0;
	protected virtual float GetInitProgressFloatFor(THook model) => 0f;
	protected virtual int GetFiredAmountPreviewFor(THook model) => 0;

	public void Add(HookState state, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState) {
		var tracker = CreateTracker(state, (THook)model, effectModel, effectState);
		if (!state.initialized) {
			Init(tracker);
			state.initialized = true;
		}
		AddHandle(tracker);
		trackers.Add(tracker);
	}

	void Init(TTracker tracker) {
		if (tracker.model.startWithCurrentValue) {
			InitValue(tracker);
			return;
		}
		tracker.hookState.totalAmount = GetInitValueFor(tracker.model);
		tracker.hookState.totalFloatAmount = GetInitFloatValueFor(tracker.model);
		tracker.hookState.lastFireTime = GameTime;
	}

	public void Remove(HookedEffectState effectState) {
		foreach (var tracker in trackers.FindAll(t => t.effectState == effectState)) {
			trackers.Remove(tracker);
			tracker.Remove();
		}
	}

	public void Dispose() {
		trackers.ForEach(t => t.Dispose());
		trackers.Clear();
	}

	public int GetInitProgress(HookLogic hook) => GetInitProgressFor((THook)hook);

	public float GetInitProgressFloat(HookLogic hook) => GetInitProgressFloatFor((THook)hook);

	public int GetFiredAmountPreview(HookLogic hook) => GetFiredAmountPreviewFor((THook)hook);
}
}
