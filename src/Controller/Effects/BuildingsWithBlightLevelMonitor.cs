/*
 * Counts buildings whose active cysts reach the hook's cysts threshold, polling on a recurring
 * RXService interval. InitValue has the tracker compute and apply the count itself.
 * GetInitValueFor repeats the same predicate for previews, so the two have to stay in agreement.
 */
using System.Linq;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class BuildingsWithBlightLevelMonitor : HookMonitor<BuildingsWithBlightLevelHook, BuildingsWithBlightLevelTracker> {
	protected override void AddHandle(BuildingsWithBlightLevelTracker tracker) {
		tracker.handle.Add(RXService.Interval(1, false).Subscribe(_ => tracker.OnUpdate()));
	}

	protected override BuildingsWithBlightLevelTracker CreateTracker(
		HookState state,
		BuildingsWithBlightLevelHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new BuildingsWithBlightLevelTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(BuildingsWithBlightLevelTracker tracker) {
		tracker.OnUpdate();
	}

	protected override int GetInitValueFor(BuildingsWithBlightLevelHook model) {
		// A blight whose active cysts equal model.cysts counts, because the test is >=.
		return BuildingsService.BuildingsBlights.Count(bb => bb.GetActiveCysts() >= model.cysts);
	}
	
	/// <summary>
	/// For 5 matching buildings and amount 2, progress is 5 % 2 = 1 and the preview is 5 / 2 = 2.
	/// </summary>
	protected override int GetInitProgressFor(BuildingsWithBlightLevelHook model) {
		return GetInitValueFor(model) % model.amount;
	}

	protected override int GetFiredAmountPreviewFor(BuildingsWithBlightLevelHook model) {
		return GetInitValueFor(model) / model.amount;
	}
	
}
}
