/*
 * Hook that counts year changes, with an integer amount, default 1, used for the description, the
 * amount text and the int amount.
 */
using System;

namespace Rendania.Model.Effects {
    public class YearChangeHook : HookLogic {
    /// <summary>
    /// Unlike the other counters, this field has no Range attribute, so the inspector does not
    /// bound it.
    /// </summary>
    public int amount = 1;

    public override HookLogicType Type => HookLogicType.YearChange;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);
    protected override string GetDescriptionInfo => $"{{0}} - amount";

    public override bool HasImpactOn(Buildings.BuildingModel building) {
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
