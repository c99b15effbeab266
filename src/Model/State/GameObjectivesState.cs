using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class GameObjectivesState
    {
        public bool hasWon;
        public float reputation;
        public float reputationPenalty;
    }
}
