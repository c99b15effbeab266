/*
 * Binds the ingredients-building machinery to the blight post's own model and state. The overrides
 * hand the base its ingredients storage and its recipe list, both read from the state, so SetUp
 * must run before any of them is used.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// The post of the blight fighters: they make its fuel from ingredients and burn the cysts with it
  /// </summary>
  public class BlightPost : IngredientsBuilding<BlightPostProductionState>
  {
    public BlightPostModel model;
    public BlightPostState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    protected override RecipesBuildingState<BlightPostProductionState> RecipesState => state;
    protected override GoodsCollection Ingredients => state.ingredientsStorage;
    protected override IEnumerable<WorkshopRecipeState> RecipeStates => state.recipes;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (BlightPostModel)model;
      this.state = (BlightPostState)state;
      // An empty list means a new state, which gets one recipe state for each model recipe; a
      // restored state keeps its saved recipes and their active flags.
      if (this.state.recipes.Count == 0)
        this.state.recipes = this.model.recipes.Select(r => new BlightPostRecipeState(r)).ToList();
      base.SetUp(model, state);
    }

    protected override WorkshopRecipeModel GetRecipe(string name) => Find(model.recipes, name);

    public void SwitchProductionOf(BlightPostRecipeState recipe) => recipe.active = !recipe.active;
  }
}
