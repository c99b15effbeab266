/*
 * Counts workshops whose rainpunk is unlocked, present, of the hook's type and at or above its
 * level. It fires once per model.amount such workshops and reverts as the count drops.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class EnginesAmountTracker : HookTracker<EnginesAmountHook> {
	
	public EnginesAmountTracker(HookState hookState, EnginesAmountHook model, HookedEffectModel effectModel, HookedEffectState effectState) :
		base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void Update() {
		SetAmount(GetCurrentAmount());
	}

	public int GetCurrentAmount() {
		// Recounted from every workshop on each call.
		return BuildingsService.Workshops.Values.Count(IsMatching);
	}

	bool IsMatching(Workshop workshop) {
		// All three tests must pass, and && stops at the first one that fails.
		return IsRainpunkUnlocked(workshop) 
		       && IsMatchingType(workshop) 
		       && IsMatchingLevel(workshop);
	}

	bool IsRainpunkUnlocked(Workshop workshop) {
		return workshop.state.rainpunkUnlocked;
	}

	bool IsMatchingType(Workshop workshop) {
		if (!workshop.HasRainpunk()) {
			return false;
		}

		// A null rainpunkType on the hook matches any workshop that has rainpunk.
		return model.rainpunkType == null || workshop.model.rainpunk == model.rainpunkType;
	}

	bool IsMatchingLevel(Workshop workshop) {
		// A minLevel of 0 or less turns off the level test. Otherwise the sum of current engine
		// levels must reach it; for example, engines at levels 1 and 2 meet minLevel 3.
		return model.minLevel <= 0
		       || workshop.SumEnginesCurrentLevels() >= model.minLevel;
	}

	public void SetAmount(int amount) {
		// Works as a delta from the last total, so an unchanged workshop count does nothing.
		Update(amount - hookState.totalAmount);
	}
	
	void Update(int amount) {
		hookState.totalAmount += amount;
		hookState.currentAmount += amount;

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
