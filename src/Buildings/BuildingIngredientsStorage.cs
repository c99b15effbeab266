namespace Rendania.Buildings
{
    // The ingredients a building keeps for its recipes
    public class BuildingIngredientsStorage
    {
        public Building owner;
    }
}
