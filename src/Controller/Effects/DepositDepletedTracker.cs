/*
 * Fires the effect once per model.amount removed deposits. When the triggering deposit is known,
 * it is passed along as the firing's context.
 */
using Rendania.MapObjects;
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class DepositDepletedTracker : HookTracker<DepositDepletedHook> {
	public DepositDepletedTracker(HookState hookState, DepositDepletedHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void Update(ResourceDeposit deposit) {
		Update(1, deposit);
	}

	public void SetAmount(int amount, ResourceDeposit deposit) {
		Update(amount - hookState.totalAmount, deposit);
	}
	
	/// <summary>
	/// Every firing in one call shares the same deposit. A single event adds one and so fires at
	/// most once, while SetAmount can fire several times with a null deposit.
	/// </summary>
	void Update(int amount, ResourceDeposit deposit) {
		hookState.totalAmount += amount;
		hookState.currentAmount += amount;

		while (hookState.currentAmount >= model.amount) {
			Fire(deposit);
			hookState.currentAmount -= model.amount;
		}
	}

	void Fire(ResourceDeposit deposit) {
		// Seeding passes null, so the firing falls back to the effect state's context.
		if (deposit == null) {
			Fire();
			return;
		}
		Fire(EffectContextType.Deposit, deposit.Model.Name, deposit.State.id);
	}
}
}
