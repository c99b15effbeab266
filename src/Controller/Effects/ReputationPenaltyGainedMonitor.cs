/*
 * Tracks the game's reputation penalty through a CountTracker. Each change event reads the whole
 * penalty again, and SetAmount fires or reverts by the difference from the last total, one step
 * per hook amount.
 */
using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Effects {
/// <summary>
/// Follows the reputation penalty of the game each time it changes.
/// </summary>
public class ReputationPenaltyGainedMonitor : HookMonitor<ReputationPenaltyGainedHook, CountTracker<ReputationPenaltyGainedHook>> {
	protected override void AddHandle(CountTracker<ReputationPenaltyGainedHook> tracker) {
		// Passes the current total rather than the change, since SetAmount works out the
		// difference itself.
		tracker.handle.Add(ReputationService.OnReputationPenaltyChanged.Subscribe(_ => InitValue(tracker)));
	}

	protected override CountTracker<ReputationPenaltyGainedHook> CreateTracker(
		HookState state, ReputationPenaltyGainedHook model, HookedEffectModel effectModel, HookedEffectState effectState
	) {
		return new CountTracker<ReputationPenaltyGainedHook>(state, model, effectModel, effectState);
	}

	protected override void InitValue(CountTracker<ReputationPenaltyGainedHook> tracker) {
		tracker.SetAmount(GetInitFloatValueFor(tracker.model));
	}

	protected override float GetInitFloatValueFor(ReputationPenaltyGainedHook model) => StateService.GameObjectives.reputationPenalty;

	/// <summary>
	/// With amount 2 and a penalty of 5, progress is 1 here and the preview below shows 2 fires.
	/// </summary>
	protected override float GetInitProgressFloatFor(ReputationPenaltyGainedHook model) => GetInitFloatValueFor(model) % model.amount;

	protected override int GetFiredAmountPreviewFor(ReputationPenaltyGainedHook model) => Mathf.FloorToInt(GetInitFloatValueFor(model) / model.amount);
}
}
