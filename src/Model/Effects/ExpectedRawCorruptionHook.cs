/*
 * Unlike the int-based hooks, its amount is a float from 0.1 to 100 and is returned through
 * GetFloatAmount. It also formats the description and gives the amount text. It is always drawable
 * and affects no building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  /// <summary>
  /// Fires per amount of corruption per minute and reverts when it falls.
  /// </summary>
  public class ExpectedRawCorruptionHook : HookLogic {
    [Range(0.1f, 100f)]
    public float amount = 1f;

    public override HookLogicType Type => HookLogicType.ExpectedRawCorruption;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);

    public override bool HasImpactOn(BuildingModel building) {
      return false;
    }

    public override bool CanBeDrawn() {
      return true;
    }

    /// <summary>
    /// float.ToString uses the current culture, so 1.5 may read as "1,5".
    /// </summary>
    public override string GetAmountText() {
      return this.amount.ToString();
    }

    public override float GetFloatAmount() {
      return this.amount;
    }
  }
}
