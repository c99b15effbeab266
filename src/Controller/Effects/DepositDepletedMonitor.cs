/*
 * Counts deposit removal requests for a hook and routes each event's deposit to the tracker, so
 * firings can carry that deposit as context. InitValue seeds from the removed-deposits stat with a
 * null deposit, so seeding firings use the effect's own context instead.
 */
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class DepositDepletedMonitor : HookMonitor<DepositDepletedHook, DepositDepletedTracker> {
	protected override void AddHandle(DepositDepletedTracker tracker) {
		tracker.handle.Add(DepositsService.OnDepositRemovalRequested.Subscribe(tracker.Update));
	}

	protected override DepositDepletedTracker CreateTracker(
		HookState state,
		DepositDepletedHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new DepositDepletedTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(DepositDepletedTracker tracker) {
		tracker.SetAmount(GetInitValueFor(tracker.model), null);
	}

	protected override int GetInitValueFor(DepositDepletedHook model) {
		return StatsService.GetDepositsRemovedAmount();
	}
	
	/// <summary>
	/// For example, 7 removed with amount 3 gives progress 1 and a preview of 2.
	/// </summary>
	protected override int GetInitProgressFor(DepositDepletedHook model) {
		return GetInitValueFor(model) % model.amount;
	}

	protected override int GetFiredAmountPreviewFor(DepositDepletedHook model) {
		return GetInitValueFor(model) / model.amount;
	}
}
}
