/*
 * An immutable pair of a building string and an amount, set once by the constructor.
 */
namespace Rendania.Model.Events
{
    // An effect's change to one building
    public class EffectEvent
    {
        public readonly string building;
        public readonly int amount;

        public EffectEvent( string building, int amount )
        {
            this.building = building;
            this.amount = amount;
        }
    }
}
