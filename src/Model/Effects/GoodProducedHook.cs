/*
 * Hook tied to producing one referenced good, whose own amount drives the description, the amount
 * text and the int amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
    public class GoodProducedHook : HookLogic {
    public bool cycles;
    public GoodRef good;

    public override HookLogicType Type => HookLogicType.GoodProduced;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.good.GetNameWithIcon(), this.good.amount);
    protected override string GetDescriptionInfo => $"{{0}} - good name, {{1}} - amount";
    /// <summary>
    /// With a null good, the lifted comparison null &lt; 1 evaluates to false, so a missing
    /// reference does not count as invalid here.
    /// </summary>
    bool AmountNotValid => this.good?.amount < 1;

    public override bool HasImpactOn(BuildingModel building) {
      return RecipesService.IsBuildingProducing(building.Name, this.good.Name);
    }

    public override bool CanBeDrawn() {
      return true;
    }

    public override string GetAmountText() {
      return this.good.amount.ToString();
    }

    public override int GetIntAmount() {
      return this.good.amount;
    }
  }
}
