/*
 * Hook that counts villager deaths, with an integer amount from 1 to 50 used as the amount text
 * and the int amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  public class VillagerDeathHook : HookLogic {
    /// <summary>
    /// There is no FormatedDescription override, so a formatted description falls back to the raw
    /// localized text.
    /// </summary>
    public override HookLogicType Type => HookLogicType.VillagerDeath;
    [Range(1, 50)]
    public int amount = 1;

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
