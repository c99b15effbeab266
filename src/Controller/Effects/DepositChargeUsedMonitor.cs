/*
 * Counts used deposit charges for a hook. Each OnChargeUsed event goes straight to the tracker's
 * deposit overload of Update, which adds one. InitValue seeds the tracker with the stat-based
 * total, and previews divide that same total by model.amount.
 */
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class DepositChargeUsedMonitor : HookMonitor<DepositChargeUsedHook, DepositChargeUsedTracker> {
	protected override void AddHandle(DepositChargeUsedTracker tracker) {
		tracker.handle.Add(DepositsService.OnChargeUsed.Subscribe(tracker.Update));
	}

	protected override DepositChargeUsedTracker CreateTracker(
		HookState state,
		DepositChargeUsedHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new DepositChargeUsedTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(DepositChargeUsedTracker tracker) {
		tracker.SetAmount(GetInitValueFor(tracker.model));
	}

	protected override int GetInitValueFor(DepositChargeUsedHook model) {
		return StatsService.GetDepositsChargeUsedAmount();
	}

	/// <summary>
	/// For example, 10 charges used with amount 4 gives progress 2 and a preview of 2.
	/// </summary>
	protected override int GetInitProgressFor(DepositChargeUsedHook model) {
		return GetInitValueFor(model) % model.amount;
	}

	protected override int GetFiredAmountPreviewFor(DepositChargeUsedHook model) {
		return GetInitValueFor(model) / model.amount;
	}
}
}
