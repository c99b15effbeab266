using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Effects {
/// <summary>
/// Checks the game time every frame. Started with the current value, the time since the game began counts.
/// </summary>
public class GameTimePassedMonitor : HookMonitor<GameTimePassedHook, GameTimePassedTracker> {
	protected override void AddHandle(GameTimePassedTracker tracker) {
		tracker.handle.Add(RXService.EveryUpdate().Subscribe(_ => tracker.Update()));
	}

	protected override GameTimePassedTracker CreateTracker(
		HookState state, GameTimePassedHook model, HookedEffectModel effectModel, HookedEffectState effectState
	) {
		return new GameTimePassedTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(GameTimePassedTracker tracker) {
	}

	protected override float GetInitProgressFloatFor(GameTimePassedHook model) => GameTime % model.seconds;

	protected override int GetFiredAmountPreviewFor(GameTimePassedHook model) => Mathf.FloorToInt(GameTime / model.seconds);
}
}
