/*
 * A hook set by one amount from 1 to 50, used for its description, its text and its int amount. It
 * is always drawable and affects no building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  /// <summary>
  /// Fires per amount active cysts and reverts when they are removed.
  /// </summary>
  public class CystsAmountHook : HookLogic {
    [Range(1, 50)]
    public int amount = 1;

    public override HookLogicType Type => HookLogicType.CystsAmount;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);

    /// <summary>
    /// Returns false for every building, whatever the model passed.
    /// </summary>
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
