/*
 * Uses the same float threshold logic as the percentage tracker, but applied to global corruption
 * per minute. Each full model.amount of rise fires the effect, and each full step of fall reverts
 * one firing.
 */
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class ExpectedRawCorruptionTracker : HookTracker<ExpectedRawCorruptionHook> {
	public ExpectedRawCorruptionTracker(HookState hookState, ExpectedRawCorruptionHook model, HookedEffectModel effectModel, HookedEffectState effectState) :
		base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void Update() {
		SetAmount(GetCurrentAmount());
	}

	public float GetCurrentAmount() {
		return BlightService.GetGlobalCorruptionPerMin();
	}

	public void SetAmount(float amount) {
		Update(amount - hookState.totalFloatAmount);
	}

	void Update(float change) {
		hookState.totalFloatAmount += change;
		hookState.currentFloatAmount += change;

		// With amount 2 and current 0, a rate of 5 fires twice and leaves 1. A drop to 2.5 makes
		// current -1.5, so one Revert leaves 0.5.
		while (hookState.currentFloatAmount >= model.amount) {
			Fire();
			hookState.currentFloatAmount -= model.amount;
		}

		while (hookState.currentFloatAmount < 0) {
			Revert();
			hookState.currentFloatAmount += model.amount;
		}
	}
}
}
