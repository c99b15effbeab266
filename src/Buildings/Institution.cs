using Rendania.Model.State;

namespace Rendania.Buildings
{
    // A building where villagers satisfy their needs
    public class Institution : Building
    {
        public InstitutionModel model;
        public BuildingState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
    }
}
