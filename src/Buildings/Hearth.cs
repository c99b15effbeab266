using Rendania.Model.State;

namespace Rendania.Buildings
{
    // The fire of the settlement, where newcomers arrive and villagers rest
    public class Hearth : ProductionBuilding
    {
        public HearthModel model;
        public HearthState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
        public override ProductionBuildingState ProductionState => state;

        public override void SetUp( BuildingModel model, BuildingState state )
        {
            this.model = (HearthModel)model;
            this.state = (HearthState)state;
            base.SetUp( model, state );
        }
    }
}
