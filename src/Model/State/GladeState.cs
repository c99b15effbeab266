using System;
using System.Collections.Generic;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.State
{
    // A clearing of the forest, hidden in fog until it is discovered
    [Serializable]
    public class GladeState
    {
        public List<Vector2Int> fields = new List<Vector2Int>();
        public DangerLevel dangerLevel;
        public int level;
        public bool discovered;
    }
}
