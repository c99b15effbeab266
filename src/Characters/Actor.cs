using Rendania.Model.State;

namespace Rendania.Characters
{
    // A character that walks the map: a villager or a cart
    public abstract class Actor : GameMB
    {
        public abstract ActorState ActorState { get; }
        public abstract float BaseSpeed { get; }

        public int Id => ActorState.id;

        public abstract float GetSpeedFactor();
    }
}
