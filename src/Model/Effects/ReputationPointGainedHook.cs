/*
 * Hook on reputation points gained, with an integer amount from 1 to 10, default 1, used for the
 * description, the amount text and the int amount. It never affects buildings and is always
 * drawable.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  public class ReputationPointGainedHook : HookLogic {
    [Range(1, 10)]
    public int amount = 1;

    public override HookLogicType Type => HookLogicType.ReputationPointGained;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);
    protected override string GetDescriptionInfo => $"{{0}} - amount";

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
