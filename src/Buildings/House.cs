using Rendania.Model.State;

namespace Rendania.Buildings
{
    public class House : Building
    {
        public HouseModel model;
        public HouseState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
    }
}
