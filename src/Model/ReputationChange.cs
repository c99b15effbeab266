/*
 * Pairs a reputation amount with the source it comes from.
 */
namespace Rendania.Model
{
    public class ReputationChange
    {
        public ReputationChangeSource source;
        public float amount;
    }
}
