/*
 * Lifetime counts: games finished, total play time as a double, and this session's time.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class MetaStats
    {
        public int gamesFinished;
        public double timeSpentInGame;
        public float timeSpentInCurrentSession;
    }
}
