/*
 * Follows the predicted corruption percentage with float totals. It fires once per full
 * model.amount of rise and reverts once per full step of fall.
 */
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class ExpectedCorruptionTracker : HookTracker<ExpectedCorruptionHook> {
	public ExpectedCorruptionTracker(HookState hookState, ExpectedCorruptionHook model, HookedEffectModel effectModel, HookedEffectState effectState) :
		base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void Update() {
		SetAmount(GetCurrentAmount());
	}

	public float GetCurrentAmount() {
		return BlightService.GetPredictedPercentageCorruption();
	}

	public void SetAmount(float amount) {
		// Uses totalFloatAmount and currentFloatAmount rather than the integer fields the count
		// trackers use.
		Update(amount - hookState.totalFloatAmount);
	}

	void Update(float change) {
		hookState.totalFloatAmount += change;
		hookState.currentFloatAmount += change;

		// With amount 10 and current 0, a prediction of 25.5 fires twice and leaves 5.5. Falling
		// to 19 makes current -1, so one Revert leaves it at 9.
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
