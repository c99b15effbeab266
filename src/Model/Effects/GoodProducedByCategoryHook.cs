/*
 * Hook tied to producing goods of one category. The good list is built lazily from the global
 * goods settings and then reused for building-impact checks. The amount feeds the text and the int
 * amount.
 */
using Rendania.Buildings;
using System.Collections.Generic;
using System.Linq;

namespace Rendania.Model.Effects {
  public class GoodProducedByCategoryHook : HookLogic {
    public bool cycles;
    public GoodCategoryModel category;
    public int amount;

    /// <summary>
    /// Filled on the first GetGoods call and never refreshed, so a later change to category or to
    /// Settings.Goods is not picked up.
    /// </summary>
    List<GoodModel> goodsCache;

    public override HookLogicType Type => HookLogicType.GoodProducedByCategory;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.category.displayName, this.amount);
    protected override string GetDescriptionInfo => $"{{0}} - category name, {{1}} - amount";
    bool AmountNotValid => this.amount < 1;

    public override bool HasImpactOn(BuildingModel building) {
      // Returns true as soon as the building produces any good of the category; an empty category
      // gives false.
      foreach (var good in this.GetGoods()) {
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

    public List<GoodModel> GetGoods() {
      return this.goodsCache ??= Settings.Goods.Where(g => g.category == this.category).ToList();
    }
  }
}
