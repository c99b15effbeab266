using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State
{
    // The conditions the game in progress was started with: its biome, its difficulty and the goods
    // and effects picked for it
    [Serializable]
    public class ConditionsState
    {
        public string biome;
        public string difficulty;
        public bool isCustomGame;
        public Vector3Int worldMapField;
        public int embarkPointsUsed;
        public List<Good> embarkGoods = new List<Good>();
        public List<TradeTownEmbarkState> tradeTowns = new List<TradeTownEmbarkState>();
        public List<string> earlyEffects = new List<string>();
        public List<string> lateEffects = new List<string>();
    }
}
