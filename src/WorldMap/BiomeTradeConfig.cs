using System;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Model.Trade;

namespace Rendania.WorldMap
{
    // Who trades with a settlement of the biome: the traders that visit it and the towns near it
    [Serializable]
    public class BiomeTradeConfig
    {
        public TraderModel[] traders;
        public float visitInterval;
        public float stayingTime;
        public LocaText villagerDeathReason;
        public TradeTownEmbarkState[] tradeTowns;
    }
}
