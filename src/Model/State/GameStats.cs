using System;

namespace Rendania.Model.State
{
    // What happened in the game in progress
    [Serializable]
    public class GameStats
    {
        public float tradeValueInAmbers;
        public int deadVillagers;
        public int leftVillagers;
        public float maxReputationPenalty;
    }
}
