using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State
{
    // The conditions picked for the next game on the world map
    [Serializable]
    public class MetaConditionsState
    {
        public Vector3Int worldField;
        public List<string> embarkEffects = new List<string>();
        public List<string> lateEffects = new List<string>();
    }
}
