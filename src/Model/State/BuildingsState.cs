using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The state of every building of the map, finished or not
    [Serializable]
    public class BuildingsState
    {
        public List<BuildingState> all = new List<BuildingState>();
        public List<SealState> seals = new List<SealState>();
    }
}
