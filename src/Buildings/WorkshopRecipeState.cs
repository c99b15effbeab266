using System;
using System.Linq;
using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// A recipe of a workshop as the player set it: on or off and which goods of each set it may use
  /// </summary>
  [Serializable]
  public class WorkshopRecipeState : RecipeState
  {
    public IngredientState[][] ingredients = new IngredientState[0][];

    public WorkshopRecipeState()
    {
    }

    public WorkshopRecipeState(WorkshopRecipeModel recipe) : base(recipe.Name) =>
      ingredients = recipe.requiredGoods.Select(set => set.goods.Select(g => new IngredientState { good = g.ToGood() }).ToArray()).ToArray();
  }
}
