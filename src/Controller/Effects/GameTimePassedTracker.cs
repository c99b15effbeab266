using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Fires each time the hook's seconds of game time have passed since its last fire.
/// </summary>
public class GameTimePassedTracker : HookTracker<GameTimePassedHook> {
	public GameTimePassedTracker(HookState hookState, GameTimePassedHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
	}

	public void Update() {
		if (!IsOnCooldown(model.seconds)) {
			Fire();
		}
	}
}
}
