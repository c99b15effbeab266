/*
 * Polls predicted percentage corruption on a 0.1 RXService interval and feeds it to a float-based
 * tracker. InitValue seeds the tracker from the same prediction. The preview floors prediction /
 * model.amount.
 */
using Rendania.Model.Effects;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Effects {
public class ExpectedCorruptionHooksMonitor : HookMonitor<ExpectedCorruptionHook, ExpectedCorruptionTracker> {
	protected override void AddHandle(ExpectedCorruptionTracker tracker) {
		tracker.handle.Add(Serviceable.RXService.Interval(.1f, true).Subscribe(_ => tracker.Update()));
	}

	protected override ExpectedCorruptionTracker CreateTracker(
		HookState state, ExpectedCorruptionHook model, HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new ExpectedCorruptionTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(ExpectedCorruptionTracker tracker) {
		tracker.SetAmount(GetInitFloatValueFor(tracker.model));
	}

	protected override float GetInitFloatValueFor(ExpectedCorruptionHook model) {
		return BlightService.GetPredictedPercentageCorruption();
	}

	protected override int GetFiredAmountPreviewFor(ExpectedCorruptionHook model) {
		// For example, 25.5 predicted with amount 10 gives FloorToInt(2.55) = 2.
		return Mathf.FloorToInt(GetInitFloatValueFor(model) / model.amount);
	}
}
}
