/*
 * Ties a rain catcher to its model and saved recipe state, and chooses its next recipe. It makes
 * the model's first recipe only while the tanks for its water kind are not full. It has no
 * production storage, so each product goes straight to the main storage.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace whose workers catch the rain into the tanks
  /// </summary>
  public class RainCatcher : RecipesBuilding<RainCatcherProductionState>
  {
    public RainCatcherModel model;
    public RecipesBuildingState<RainCatcherProductionState> state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    protected override RecipesBuildingState<RainCatcherProductionState> RecipesState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (RainCatcherModel)model;
      this.state = (RecipesBuildingState<RainCatcherProductionState>)state;
      base.SetUp(model, state);
    }

    /// <summary>
    /// While the tanks are full this gives null, so no new production can start until they are no
    /// longer full.
    /// </summary>
    protected override WorkshopRecipeModel FindRecipe() => Serviceable.RainpunkService.AreTanksFull(model.water) ? null : model.recipes.FirstOrDefault();

    protected override WorkshopRecipeModel GetRecipe(string name) => Find(model.recipes, name);
  }
}
