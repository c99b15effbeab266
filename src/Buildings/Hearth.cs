using Rendania.Model.State;

namespace Rendania.Buildings
{
    public class Hearth : GameMB
    {
        public HearthState state;
    }
}
