/*
 * Gives the production base a farm's model and state; SetUp must run before the overrides are
 * read.
 */
using System.Linq;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A farm: its farmers sow and reap the fields around it
  /// </summary>
  public class Farm : ProductionBuilding
  {
    public FarmModel model;
    public FarmState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    public override ProductionBuildingState ProductionState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (FarmModel)model;
      this.state = (FarmState)state;
      // Only a new state with no recipes yet gets recipe states from GetRecipesOf over the model's
      // recipes; a restored one keeps its own.
      if (this.state.recipes.Count == 0)
        this.state.recipes = GetRecipesOf(this.model, this.model.recipes).Select(r => new RecipeState(r)).ToList();
      base.SetUp(model, state);
    }
  }
}
