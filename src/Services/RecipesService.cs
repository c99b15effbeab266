namespace Rendania.Services
{
    public interface IRecipesService : IService
    {
        bool IsBuildingProducing( string building, string good );
        void AddRecipe( string building, string recipe );
        void RemoveRecipe( string building, string recipe );
    }

    // The recipes of the buildings in this game, with those that the effects added to a kind of building
    public class RecipesService : GameService, IRecipesService
    {
        public bool IsBuildingProducing( string building, string good ) =>
            Settings.GetBuilding( building ).GetGradeOf( Settings.GetGood( good ) ) != null;

        public void AddRecipe( string building, string recipe ) => StateService.Gameplay.addedRecipes.AddSafe( building, recipe );

        public void RemoveRecipe( string building, string recipe ) => StateService.Gameplay.addedRecipes.GetSafe( building )?.Remove( recipe );
    }
}
