using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // What the game was started with: its biome and the goods and effects picked for it
    [Serializable]
    public class ConditionsState
    {
        public string biome;
        public List<Good> embarkGoods = new List<Good>();
        public List<string> earlyEffects = new List<string>();
        public List<string> lateEffects = new List<string>();
    }
}
