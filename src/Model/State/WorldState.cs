using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State
{
    // The world map's state, saved by WorldStateService
    [Serializable]
    public class WorldState
    {
        public CycleState cycle = new CycleState();
        public List<Vector3Int> fieldsWithEvents = new List<Vector3Int>();
    }
}
