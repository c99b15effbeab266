using Rendania.Model.State;

namespace Rendania.Buildings
{
    public class Relic : GameMB
    {
        public RelicModel model;
        public RelicState state;
    }
}
