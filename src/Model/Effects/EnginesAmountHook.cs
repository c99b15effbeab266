using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  /// <summary>
  /// Fires per amount workshops with unlocked engines of the type and level, and reverts when they
  /// drop.
  /// </summary>
  public class EnginesAmountHook : HookLogic {
    [Range(1, 50)]
    public int amount = 1;
    [AllowedNull]
    public RainpunkModel rainpunkType;
    public int minLevel;

    public override HookLogicType Type => HookLogicType.EnginesAmount;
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
