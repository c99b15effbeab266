using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State
{
    // The conditions the game in progress was started with
    [Serializable]
    public class ConditionsState
    {
        public string biome;
        public string difficulty;
        public Vector3Int worldMapField;
        public int embarkPointsUsed;
        public List<string> earlyEffects = new List<string>();
        public List<string> lateEffects = new List<string>();
    }
}
