/*
 * Polls BlightService's global corruption per minute on a 0.1 RXService interval for
 * raw-corruption hooks. It seeds the tracker from that rate at setup and previews how many whole
 * model.amount steps the rate holds.
 */
using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Effects {
public class ExpectedRawCorruptionHooksMonitor : HookMonitor<ExpectedRawCorruptionHook, ExpectedRawCorruptionTracker> {
	protected override void AddHandle(ExpectedRawCorruptionTracker tracker) {
		tracker.handle.Add(RXService.Interval(.1f, true).Subscribe(_ => tracker.Update()));
	}

	protected override ExpectedRawCorruptionTracker CreateTracker(
		HookState state, ExpectedRawCorruptionHook model, HookedEffectModel effectModel, HookedEffectState effectState
	) {
		return new ExpectedRawCorruptionTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(ExpectedRawCorruptionTracker tracker) {
		tracker.SetAmount(GetInitFloatValueFor(tracker.model));
	}

	protected override float GetInitFloatValueFor(ExpectedRawCorruptionHook model) {
		return BlightService.GetGlobalCorruptionPerMin();
	}

	protected override int GetFiredAmountPreviewFor(ExpectedRawCorruptionHook model) {
		// For example, 7.5 per minute with amount 2 gives FloorToInt(3.75) = 3.
		return Mathf.FloorToInt(GetInitFloatValueFor(model) / model.amount);
	}
}
}
