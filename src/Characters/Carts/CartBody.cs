using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Characters.Carts
{
    // The cart as the effects read it, until Characters/Carts/Cart.cs and the carts' roles come into
    // the build and replace this file
    public class Cart : Actor
    {
        public ActorState state;
        public CartModel model;

        public override ActorState ActorState => state;
        public override ActorView ActorView => null;
        public override float BaseSpeed => model.baseSpeed;

        public Building GetWorkplace() { return GameMB.BuildingsService.GetBuilding( state.workId ); }
        public ProfessionModel GetWorkplaceProfession() { return GetWorkplace().BuildingModel.Profession; }

        public override float GetSpeedFactor() { return 1f; }
    }
}
