namespace Rendania.Services
{
    public interface IRecipesService : IService
    {
        bool IsBuildingProducing( string building, string good );
    }

    // The recipes of the buildings in this game
    public class RecipesService : GameService, IRecipesService
    {
        public bool IsBuildingProducing( string building, string good ) =>
            Settings.GetBuilding( building ).GetGradeOf( Settings.GetGood( good ) ) != null;
    }
}
