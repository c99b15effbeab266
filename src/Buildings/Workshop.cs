/*
 * Binds a workshop model and its saved state to the ingredients-building base, handing the base
 * the state's ingredient storage and recipe states. SetUp must run before the base is used. It
 * casts and stores both objects, builds the recipe list from the model when the state has none,
 * and only then calls the base SetUp.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace that makes goods from ingredients
  /// </summary>
  public class Workshop : IngredientsBuilding<WorkshopProductionState>
  {
    public WorkshopModel model;
    public WorkshopState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    protected override RecipesBuildingState<WorkshopProductionState> RecipesState => state;
    protected override GoodsCollection Ingredients => state.ingredientsStorage;
    protected override IEnumerable<WorkshopRecipeState> RecipeStates => state.recipes;
    protected override bool HasProductionStorage => true;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (WorkshopModel)model;
      this.state = (WorkshopState)state;
      // Only an empty list is rebuilt, so a saved list keeps its on/off flags and priorities.
      if (this.state.recipes.Count == 0)
        this.state.recipes = GetRecipesOf(this.model, this.model.recipes).Select(r => new WorkshopRecipeState(Settings.GetRecipe<WorkshopRecipeModel>(r))).ToList();
      base.SetUp(model, state);
    }

    /// <summary>
    /// Recipes are looked up in the settings by name.
    /// </summary>
    protected override WorkshopRecipeModel GetRecipe(string name) => Settings.GetRecipe<WorkshopRecipeModel>(name);

    public WaterModel GetWaterType() => model.water;

    public bool HasRainpunk() => model.rainpunk != null;

    public int SumEnginesCurrentLevels() => state.enginesLevels.Sum();

    public void SwitchProductionOf(WorkshopRecipeState recipe) => recipe.active = !recipe.active;

    public void AddNewRecipe(WorkshopRecipeModel recipe) => state.recipes.Add(new WorkshopRecipeState(recipe));
  }
}
