/*
 * Ties the recipes base class to an extractor's model and to its generic recipes state; SetUp must
 * run before the overrides are read.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace whose workers draw water from the ground into the tanks
  /// </summary>
  public class Extractor : RecipesBuilding<ExtractorProductionState>
  {
    public ExtractorModel model;
    public RecipesBuildingState<ExtractorProductionState> state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    protected override RecipesBuildingState<ExtractorProductionState> RecipesState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (ExtractorModel)model;
      this.state = (RecipesBuildingState<ExtractorProductionState>)state;
      base.SetUp(model, state);
    }

    /// <summary>
    /// Only the model's first recipe is ever chosen, and none at all while the tanks for the
    /// model's water are full, so nothing is picked until they have room.
    /// </summary>
    protected override WorkshopRecipeModel FindRecipe() => Serviceable.RainpunkService.AreTanksFull(model.water) ? null : model.recipes.FirstOrDefault();

    /// <summary>
    /// Looks the name up in the model's own recipes rather than in the settings.
    /// </summary>
    protected override WorkshopRecipeModel GetRecipe(string name) => Find(model.recipes, name);
  }
}
