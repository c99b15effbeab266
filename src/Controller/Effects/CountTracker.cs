using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts a value that the game keeps; fires once per step of the hook's amount and reverts when the
/// value falls below a step it fired for.
/// </summary>
public class CountTracker<T> : HookTracker<T> where T : HookLogic {
	public CountTracker(HookState hookState, T model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			// The step must be positive, or the fire loop would never end.
			Assert.IsTrue(model.GetIntAmount() > 0 || model.GetFloatAmount() > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void SetAmount(int amount) {
		var step = model.GetIntAmount();
		hookState.currentAmount += amount - hookState.totalAmount;
		hookState.totalAmount = amount;

		while (hookState.currentAmount >= step) {
			Fire();
			hookState.currentAmount -= step;
		}

		while (hookState.currentAmount < 0) {
			Revert();
			hookState.currentAmount += step;
		}
	}

	public void SetAmount(float amount) {
		AddAmount(amount - hookState.totalFloatAmount);
	}

	public void AddAmount(float change) {
		var step = model.GetFloatAmount();
		hookState.totalFloatAmount += change;
		hookState.currentFloatAmount += change;

		while (hookState.currentFloatAmount >= step) {
			Fire();
			hookState.currentFloatAmount -= step;
		}

		while (hookState.currentFloatAmount < 0) {
			Revert();
			hookState.currentFloatAmount += step;
		}
	}
}
}
