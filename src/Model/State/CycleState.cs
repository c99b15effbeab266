using System;
using System.Collections.Generic;
using Rendania.Model.Goals;

namespace Rendania.Model.State
{
    // A cycle of the world map, from its start to the sealing
    [Serializable]
    public class CycleState
    {
        public List<GoalState> activeCycleGoals = new List<GoalState>();
        public List<string> activeEventsEffects = new List<string>();
    }
}
