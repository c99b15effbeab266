/*
 * Hook tied to producing goods from an explicit list. Building impact is true when the building
 * produces any listed good, and the amount feeds the text and the int amount.
 */
using Rendania.Buildings;

namespace Rendania.Model.Effects {
    public class GoodProducedByListHook : HookLogic {
    public bool cycles;
    public int amount;
    public GoodModel[] goods;

    public override HookLogicType Type => HookLogicType.GoodProducedByList;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);
    protected override string GetDescriptionInfo => $"{{0}} - amount";
    bool AmountNotValid => this.amount < 1;

    public override bool HasImpactOn(BuildingModel building) {
      // An empty array gives false; a null array throws instead of returning.
      foreach (var good in this.goods) {
        if (RecipesService.IsBuildingProducing(building.Name, good.Name)) {
          return true;
        }
      }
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
