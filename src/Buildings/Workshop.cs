using Rendania.Model.State;

namespace Rendania.Buildings
{
    public class Workshop : ProductionBuilding
    {
        public WorkshopModel model;
        public ProductionBuildingState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
        public override ProductionBuildingState ProductionState => state;

        public WaterModel GetWaterType() => model.water;
    }
}
