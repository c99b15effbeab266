/*
 * Hook condition that counts discovered glades. Its integer amount is used as the description
 * argument, the amount text and the int amount. It never reports impact on a building and can
 * always be drawn.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
    public class GladeDiscoveredHook : HookLogic {
    /// <summary>
    /// The inspector limits the count to 1–10.
    /// </summary>
    [Range(1, 10)]
    public int amount;
    public bool onlyMinLevel;
    public DangerLevel minDangerLevel;

    public override HookLogicType Type => HookLogicType.GladeDiscovered;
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
