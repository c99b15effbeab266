using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace whose workers make its recipes, one making at a time each, for the time the recipe
  /// takes as the effects change it
  /// </summary>
  public abstract class RecipesBuilding<TProduction> : ProductionBuilding where TProduction : ProductionState, new()
  {
    protected abstract RecipesBuildingState<TProduction> RecipesState { get; }

    public override ProductionBuildingState ProductionState => RecipesState;

    /// <summary>
    /// The recipe to make next; null when none can be made.
    /// </summary>
    protected abstract WorkshopRecipeModel FindRecipe();

    protected abstract WorkshopRecipeModel GetRecipe(string name);

    protected virtual Good[] GetIngredients(WorkshopRecipeModel recipe) => new Good[0];

    /// <summary>
    /// Into the production storage, or the main storage for the kinds that keep nothing.
    /// </summary>
    void Store(Good product)
    {
      if (ProductionStorage != null)
        ProductionStorage.Store(product);
      else
        StorageService.Store(product, ModelName, Id, StorageOperationType.Production);
    }

    public bool CanStartProduction() => BuildingState.finished && !IsSleeping.Value && !ShouldBeUnloaded() && FindRecipe() != null;

    public TProduction CreatePotentialProduction(Villager villager) => CreateProduction(villager.Id);

    protected TProduction CreateProduction(int worker)
    {
      var recipe = FindRecipe();
      var production = new TProduction { worker = worker, recipe = recipe.Name, ingredients = GetIngredients(recipe) };
      RecipesState.productions.Add(production);
      return production;
    }

    public TProduction GetProductionFor(int worker) => RecipesState.productions.Find(p => p.worker == worker);

    /// <summary>
    /// A worker of a profession that the effects speed up makes it sooner, e.g. 10 s in 5 s at +100 %.
    /// </summary>
    public float GetProductionTime(TProduction production)
    {
      var recipe = GetRecipe(production.recipe);
      var speed = 1f + EffectsService.GetProfessionBonusSpeed(VillagersService.GetVillager(production.worker).Profession);
      return EffectsService.GetBuildingProductionTime(this, recipe, recipe.productionTime) / Mathf.Max(0.1f, speed);
    }

    public void StartProduction(TProduction production)
    {
      production.startTime = GameTime;
      production.duration = GetProductionTime(production);
    }

    /// <summary>
    /// A finished cycle yields nothing with the effects' chance of no production.
    /// </summary>
    public void FinishProduction(TProduction production)
    {
      RecipesState.productions.Remove(production);
      if (RNG.Roll(StateService.Effects.globalNoProductionChanceBonus))
      {
        Log.Info($"[Production] {this} made nothing");
        return;
      }

      var recipe = GetRecipe(production.recipe);
      var product = EffectsService.GetProduction(this, recipe.producedGood.ToGood(), recipe);
      Store(product);
      StatsService.GoodProduced(product);
      Log.Info($"[Production] {this} made {product}");
    }

    public void ProductionBreaked(TProduction production) => RecipesState.productions.Remove(production);

    /// <summary>
    /// A recipe of the model by its name.
    /// </summary>
    protected static WorkshopRecipeModel Find(WorkshopRecipeModel[] recipes, string name) => System.Array.Find(recipes, r => r.Name == name);
  }
}
