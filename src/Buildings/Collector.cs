/*
 * Sets up the recipes base class for a collector from its own model and state, with a production
 * storage of its own. A new state takes its recipe states from GetRecipesOf over the model's
 * recipes, while a restored one keeps its saved list.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace whose workers gather goods from around it
  /// </summary>
  public class Collector : RecipesBuilding<CollectorProductionState>
  {
    public CollectorModel model;
    public CollectorState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    protected override RecipesBuildingState<CollectorProductionState> RecipesState => state;
    protected override bool HasProductionStorage => true;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (CollectorModel)model;
      this.state = (CollectorState)state;
      if (this.state.recipes.Count == 0)
        this.state.recipes = GetRecipesOf(this.model, this.model.recipes).Select(r => new RecipeState(r)).ToList();
      base.SetUp(model, state);
    }

    /// <summary>
    /// The first active recipe state in list order wins and is looked up by name in the settings;
    /// with none active the result is null.
    /// </summary>
    protected override WorkshopRecipeModel FindRecipe() => state.recipes.Where(r => r.active).Select(r => GetRecipe(r.model)).FirstOrDefault();

    protected override WorkshopRecipeModel GetRecipe(string name) => Settings.GetRecipe<CollectorRecipeModel>(name);
  }
}
