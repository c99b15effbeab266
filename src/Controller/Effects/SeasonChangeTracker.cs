using Rendania.Model;
using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Fires when the hook's season comes, once in each yearsInterval of its coming, or at every change
/// with anySeason; with removeAfterSeasonEnds the fire is reverted when that season ends.
/// </summary>
public class SeasonChangeTracker : HookTracker<SeasonChangeHook> {
	public SeasonChangeTracker(HookState hookState, SeasonChangeHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
	}

	public void OnSeasonChanged(Season season) {
		if (model.removeAfterSeasonEnds && hookState.firedAmount > 0) {
			Revert();
		}

		if (!model.anySeason && season != model.season) {
			return;
		}

		hookState.totalAmount++;
		if (++hookState.currentAmount < model.yearsInterval) {
			return;
		}

		hookState.currentAmount = 0;
		Fire();
	}
}
}
