/*
 * Counts burned cysts toward a hook and fires once for each model.amount reached. CystBurned adds
 * one per event, and SetAmount aligns the total with an absolute value.
 */
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class CystRemovedTracker : HookTracker<CystRemovedHook> {
	public CystRemovedTracker(HookState hookState, CystRemovedHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void CystBurned() {
		Update(1);
	}

	public void SetAmount(int amount) {
		Update(amount - hookState.totalAmount);
	}
	
	void Update(int amount) {
		hookState.totalAmount += amount;
		hookState.currentAmount += amount;

		// There is no revert loop here. A negative delta from SetAmount pushes currentAmount below
		// zero without calling Revert, and later gains must make that up before anything fires.
		while (hookState.currentAmount >= model.amount) {
			Fire();
			hookState.currentAmount -= model.amount;
		}
	}
}
}
