/*
 * Tracks the global number of active cysts through events rather than polling: a spawn event adds
 * one and a removal event subtracts one. InitValue seeds the tracker with BlightService's current
 * total, and the two subscriptions keep it in step from then on. Both subscriptions live in the
 * tracker's handle and end together when it is disposed.
 */
using Rendania.Buildings;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class CystsAmountMonitor : HookMonitor<CystsAmountHook, CystsAmountTracker> {
	protected override void AddHandle(CystsAmountTracker tracker) {
		tracker.handle.Add(GameBlackboardService.OnBlightCystSpawned.Subscribe(_ => tracker.CystSpawned()));
		tracker.handle.Add(GameBlackboardService.OnBlightCystRemoved.Subscribe(_ => tracker.CystRemoved()));
	}

	protected override CystsAmountTracker CreateTracker(
		HookState state,
		CystsAmountHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new CystsAmountTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(CystsAmountTracker tracker) {
		tracker.SetAmount(GetInitValueFor(tracker.model));
	}

	protected override int GetInitValueFor(CystsAmountHook model) {
		return BlightService.GetGlobalActiveCysts();
	}
	
	/// <summary>
	/// For example, 8 active cysts with amount 5 gives progress 3 and a preview of 1.
	/// </summary>
	protected override int GetInitProgressFor(CystsAmountHook model) {
		return GetInitValueFor(model) % model.amount;
	}

	protected override int GetFiredAmountPreviewFor(CystsAmountHook model) {
		return GetInitValueFor(model) / model.amount;
	}
}
}
