/*
 * Win, loss and finished flags, with the current reputation and its penalty as floats.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class GameObjectivesState
    {
        public bool hasWon;
        public bool hasLost;
        public bool finished;
        public float reputation;
        public float reputationPenalty;
    }
}
