/*
 * Fires the effect once for every model.amount buildings at or above the cyst threshold, and
 * reverts as buildings fall back below it. The count is recomputed from BuildingsService on each
 * update.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.Effects;
using UnityEngine.Assertions;

namespace Rendania.Controller.Effects {
public class BuildingsWithBlightLevelTracker : HookTracker<BuildingsWithBlightLevelHook> {
	
	public BuildingsWithBlightLevelTracker(HookState hookState, BuildingsWithBlightLevelHook model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(model.amount > 0, $"Hook inside effect {effectModel.Name} is not valid! Revise its settings!");
		}
	}

	public void OnUpdate() {
		SetAmount(CalculateAmount());
	}
	
	public void SetAmount(int amount) {
		// Works as a delta from the last total, so a count unchanged since the previous poll
		// yields zero and no firing.
		Update(amount - hookState.totalAmount);
	}
	
	void Update(int change) {
		hookState.totalAmount += change;
		hookState.currentAmount += change;

		while (hookState.currentAmount >= model.amount) {
			Fire();
			hookState.currentAmount -= model.amount;
		}
		
		// With amount 2 and current 0, a count that falls by 1 makes current -1. One Revert then
		// leaves current at 1.
		while (hookState.currentAmount < 0) {
			Revert();
			hookState.currentAmount += model.amount;
		}
	}

	/// <summary>
	/// Counted fresh from every building blight on each call, with nothing cached between polls.
	/// </summary>
	public int CalculateAmount() {
		return BuildingsService.BuildingsBlights.Count(HasEnoughCysts);
	}

	bool HasEnoughCysts(BuildingBlight bb) {
		return bb.GetActiveCysts() >= model.cysts;
	}
}
}
