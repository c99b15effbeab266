/*
 * Hook that counts a number of seasons, from 1 to 20 with a default of 3, exposed as the
 * description argument, the amount text and the int amount. It never affects buildings.
 */
using Rendania.Buildings;
using System;
using UnityEngine;

namespace Rendania.Model.Effects {
    public class SeasonsAmountHook : HookLogic {
    [Range(1, 20)]
    public int amount = 3;

    public override HookLogicType Type => HookLogicType.SeasonsAmount;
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
