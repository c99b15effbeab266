using System;

namespace Rendania.Model.State
{
    // Where a race's resolve stands as it moves, the reputation that it has given, and how near its
    // next villager is to leaving
    [Serializable]
    public class RaceResolveState
    {
        public float resolve;
        public float reputation;
        public float leavingProgress;
        public float leavingCooldownEnd;
    }
}
