/*
 * Fires once for every model.amount active cysts and reverts when the count drops. It is driven by
 * single-step spawn and removal events, plus an absolute SetAmount used for seeding.
 */
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class CystsAmountTracker : HookTracker<CystsAmountHook> {
	
	public CystsAmountTracker(HookState hookState, CystsAmountHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void CystRemoved() {
		Update(-1);
	}
	public void CystSpawned() {
		Update(1);
	}

	public void SetAmount(int amount) {
		Update(amount - hookState.totalAmount);
	}
	
	void Update(int change) {
		hookState.totalAmount += change;
		hookState.currentAmount += change;

		while (hookState.currentAmount >= model.amount) {
			Fire();
			hookState.currentAmount -= model.amount;
		}
		
		// With amount 5 and current 0, a removal takes current to -1. One Revert lifts it to 4, so
		// the next spawn brings it to 5 and fires again.
		while (hookState.currentAmount < 0) {
			Revert();
			hookState.currentAmount += model.amount;
		}
	}
}
}
