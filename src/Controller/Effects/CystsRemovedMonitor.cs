/*
 * Connects cyst-removed hooks to the burn event stream, adding one to the tracker for each burned
 * cyst. InitValue seeds the tracker from the cystsBurned stat so that earlier burns are counted.
 * Progress and preview are taken from that same stat.
 */
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class CystsRemovedMonitor : HookMonitor<CystRemovedHook, CystRemovedTracker> {
	protected override void AddHandle(CystRemovedTracker tracker) {
		tracker.handle.Add(GameBlackboardService.OnBlightCystBurned.Subscribe(_ => tracker.CystBurned()));
	}

	protected override CystRemovedTracker CreateTracker(
		HookState state,
		CystRemovedHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new CystRemovedTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(CystRemovedTracker tracker) {
		tracker.SetAmount(GetInitValueFor(tracker.model));
	}

	protected override int GetInitValueFor(CystRemovedHook model) {
		return StateService.Stats.cystsBurned;
	}
	
	/// <summary>
	/// For example, 12 burned with amount 5 gives progress 2 and a preview of 2.
	/// </summary>
	protected override int GetInitProgressFor(CystRemovedHook model) {
		return GetInitValueFor(model) % model.amount;
	}

	protected override int GetFiredAmountPreviewFor(CystRemovedHook model) {
		return GetInitValueFor(model) / model.amount;
	}
}
}
