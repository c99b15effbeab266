/*
 * Ties a mine to its model and saved recipe state, and picks what its workers make. It always
 * makes the model's first recipe and asks for no ingredients. It keeps its output in its own
 * production storage until someone carries it away.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A workplace whose workers dig goods out of the ground
  /// </summary>
  public class Mine : RecipesBuilding<MineProductionState>
  {
    public MineModel model;
    public RecipesBuildingState<MineProductionState> state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    protected override RecipesBuildingState<MineProductionState> RecipesState => state;
    protected override bool HasProductionStorage => true;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (MineModel)model;
      this.state = (RecipesBuildingState<MineProductionState>)state;
      // Must come after the fields are set, since the base set-up resizes the workers array
      // through RecipesState, which returns this state.
      base.SetUp(model, state);
    }

    /// <summary>
    /// Gives null when the model has no recipes, and then CanStartProduction fails.
    /// </summary>
    protected override WorkshopRecipeModel FindRecipe() => model.recipes.FirstOrDefault();

    protected override WorkshopRecipeModel GetRecipe(string name) => Find(model.recipes, name);

    public MineProductionState CreateNewProduction(int villagerId) => CreateProduction(villagerId);
  }
}
