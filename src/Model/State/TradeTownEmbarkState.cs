using System;

namespace Rendania.Model.State
{
    // A town near the field the settlement was founded on
    [Serializable]
    public class TradeTownEmbarkState
    {
        public string townName;
        public bool hasStaticName;
        public string biome;
        public string faction;
        public int distance;
    }
}
