/*
 * Keeps a hook's fire count in step with the number of active trade routes. It fires once for each
 * full model.amount gained and reverts once for each full step lost.
 */
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class ActiveTradeRoutesTracker : HookTracker<ActiveTradeRoutesHook> {
	public ActiveTradeRoutesTracker(HookState hookState, ActiveTradeRoutesHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void OnUpdate() {
		SetAmount(TradeRoutesService.CountActiveRoutes());
	}

	public void SetAmount(int amount) {
		// Turns an absolute count into a delta against the last total, so polling the same value
		// twice changes nothing.
		Update(amount - hookState.totalAmount);
	}

	void Update(int change) {
		hookState.totalAmount += change;
		hookState.currentAmount += change;

		// With amount 3 and current 0, a count of 7 fires twice and leaves 1. A later drop to 5
		// makes current -1, so one Revert brings it back to 2.
		while (hookState.currentAmount >= model.amount) {
			Fire();
			hookState.currentAmount -= model.amount;
		}

		while (hookState.currentAmount < 0) {
			Revert();
			hookState.currentAmount += model.amount;
		}
	}
}
}
