using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  /// <summary>
  /// Fires per amount percent of predicted hearth corruption and reverts when it falls.
  /// </summary>
  public class ExpectedCorruptionHook : HookLogic {
    [Range(1, 100)]
    public int amount = 10;

    public override HookLogicType Type => HookLogicType.ExpectedCorruption;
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
