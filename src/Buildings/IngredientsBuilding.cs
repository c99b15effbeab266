using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace that makes its recipes from ingredients brought to it: its workers or the haulers
  /// bring each missing ingredient from the nearest storage that holds it
  /// </summary>
  public abstract class IngredientsBuilding<TProduction> : RecipesBuilding<TProduction> where TProduction : ProductionState, new()
  {
    BuildingIngredientsStorage ingredientsStorage;

    protected abstract GoodsCollection Ingredients { get; }
    protected abstract IEnumerable<WorkshopRecipeState> RecipeStates { get; }

    /// <summary>
    /// Switched on recipes, by their priority, the longest not made first.
    /// </summary>
    IEnumerable<WorkshopRecipeState> ActiveRecipes => RecipeStates.Where(r => r.active).OrderBy(r => r.prio).ThenBy(r => r.lastPicked);

    protected override WorkshopRecipeModel FindRecipe()
    {
      var recipe = ActiveRecipes.FirstOrDefault(r => r.ingredients.All(set => FindIngredient(set) != null));
      return recipe == null ? null : GetRecipe(recipe.model);
    }

    protected override Good[] GetIngredients(WorkshopRecipeModel recipe)
    {
      var state = RecipeStates.First(r => r.model == recipe.Name);
      state.lastPicked = GameTime;
      return state.ingredients.Select(set => FindIngredient(set).good).ToArray();
    }

    IngredientState FindIngredient(IngredientState[] set) => set.FirstOrDefault(i => i.allowed && Ingredients.GetAmount(i.good.name) >= i.good.amount);

    /// <summary>
    /// The first ingredient missing for a switched on recipe, from the nearest storage that has it,
    /// as much as can be carried.
    /// </summary>
    public GoodRequest GetBestGoodToObtain(int capacity)
    {
      foreach (var set in ActiveRecipes.SelectMany(r => r.ingredients).Where(set => FindIngredient(set) == null))
        foreach (var ingredient in set.Where(i => i.allowed))
        {
          var storage = StorageService.GetLocalStorageWith(ingredient.good.name, EntranceCenter, true);
          if (storage != null)
            return new GoodRequest(ingredient.good.name, Mathf.Min(capacity, GetAmountFrom(storage, ingredient.good.name)), storage.Owner.Id, Id);
        }

      return default;
    }

    /// <summary>
    /// From the main storage only what is above the player's limit.
    /// </summary>
    static int GetAmountFrom(IStorage storage, string goodName) => storage is Storage main ? main.GetAmountWithLimit(goodName) : storage.GetAmount(goodName);

    protected override void OnFinished()
    {
      base.OnFinished();
      ingredientsStorage = new BuildingIngredientsStorage(this, Ingredients, GetBestGoodToObtain);
      StorageService.Register(ingredientsStorage);
    }

    protected override void OnRemoved()
    {
      base.OnRemoved();
      if (ingredientsStorage != null)
        StorageService.Unregister(ingredientsStorage);
    }
  }
}
