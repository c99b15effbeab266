using System;

namespace Rendania.Model.State
{
    // The world map's state, saved by WorldStateService
    [Serializable]
    public class WorldState
    {
        public CycleState cycle = new CycleState();
    }
}
