/*
 * A hook set by an amount from 1 to 50 and a cyst count from 1 to 10. The description is formatted
 * with the amount alone. The amount is also given as text and as an int. It is always drawable and
 * affects no building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  /// <summary>
  /// Fires per amount buildings with at least the given number of active cysts.
  /// </summary>
  public class BuildingsWithBlightLevelHook : HookLogic {
    [Range(1, 50)]
    public int amount = 1;
    /// <summary>
    /// Only stored here; neither the description nor the amount getters read cysts.
    /// </summary>
    [Range(1, 10)]
    public int cysts = 1;

    public override HookLogicType Type => HookLogicType.BuildingsWithBlightLevel;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);

    public override bool HasImpactOn(BuildingModel building) {
      return false;
    }

    public override bool CanBeDrawn() {
      return true;
    }

    public override string GetAmountText() {
      return this.amount.ToString();
    }

    public override int GetIntAmount() {
      return this.amount;
    }
  }
}
