using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
    // A workplace whose workers gather goods from around it
    public class Collector : RecipesBuilding<CollectorProductionState>
    {
        public CollectorModel model;
        public RecipesBuildingState<CollectorProductionState> state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
        protected override RecipesBuildingState<CollectorProductionState> RecipesState => state;
        protected override bool HasProductionStorage => true;

        public override void SetUp( BuildingModel model, BuildingState state )
        {
            this.model = (CollectorModel)model;
            this.state = (RecipesBuildingState<CollectorProductionState>)state;
            base.SetUp( model, state );
        }

        protected override WorkshopRecipeModel FindRecipe() => model.recipes.FirstOrDefault();

        protected override WorkshopRecipeModel GetRecipe( string name ) => Find( model.recipes, name );
    }
}
