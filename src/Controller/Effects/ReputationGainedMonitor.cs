using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Effects {
/// <summary>
/// Adds up the reputation gained from the hook's source, or from any source.
/// </summary>
public class ReputationGainedMonitor : HookMonitor<ReputationGainedHook, CountTracker<ReputationGainedHook>> {
	protected override void AddHandle(CountTracker<ReputationGainedHook> tracker) {
		tracker.handle.Add(ReputationService.OnReputationGained
			.Where(c => tracker.model.anySource || c.source == tracker.model.source)
			.Subscribe(c => tracker.AddAmount(c.amount)));
	}

	protected override CountTracker<ReputationGainedHook> CreateTracker(
		HookState state, ReputationGainedHook model, HookedEffectModel effectModel, HookedEffectState effectState
	) {
		return new CountTracker<ReputationGainedHook>(state, model, effectModel, effectState);
	}

	protected override void InitValue(CountTracker<ReputationGainedHook> tracker) {
		tracker.SetAmount(GetInitFloatValueFor(tracker.model));
	}

	/// <summary>
	/// The game keeps the reputation of all sources together, so only a hook of any source has a value
	/// to start with.
	/// </summary>
	protected override float GetInitFloatValueFor(ReputationGainedHook model) {
		return model.anySource ? ReputationService.Reputation.Value : 0f;
	}

	protected override float GetInitProgressFloatFor(ReputationGainedHook model) => GetInitFloatValueFor(model) % model.amount;

	protected override int GetFiredAmountPreviewFor(ReputationGainedHook model) => Mathf.FloorToInt(GetInitFloatValueFor(model) / model.amount);
}
}
