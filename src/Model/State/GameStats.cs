/*
 * Per-name tallies, whole counts, amber-valued sums and event lists, all starting empty or at 0
 * for a new game.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // What happened in the game in progress
    [Serializable]
    public class GameStats
    {
        /// <summary>
        /// Each table maps a name to its own int total.
        /// </summary>
        public Dictionary<string, int> producedGoods = new Dictionary<string, int>();
        public Dictionary<string, int> producedCycles = new Dictionary<string, int>();
        public Dictionary<string, int> waterUsed = new Dictionary<string, int>();
        public Dictionary<string, int> satisfiedNeeds = new Dictionary<string, int>();

        public int resourcesRemoved;
        public int depositsRemoved;
        public int depositsChargesUsed;
        public int leftVillagers;
        public int deadVillagers;
        public int tradeRoutesStarted;
        public int cystsSpawned;
        public int cystsRemoved;
        public int cystsBurned;
        public int wildcardsGained;
        public int buildingsMovedAmount;
        public int hearthCorruptedAmount;
        public int maxHubLevel;
        public int institutionsBuildAmount;
        public int paymentsAdded;

        /// <summary>
        /// These are floats, so amber values can hold fractions, unlike the int counts above.
        /// </summary>
        public float tradeValueInAmbers;
        public float goodsSoldInAmbers;
        public float maxReputationPenalty;

        /// <summary>
        /// Each list grows by one entry per event. Relic and glade entries carry the game time of
        /// the event, and trade route entries carry a price.
        /// </summary>
        public List<RelicResolvedState> relicsResolved = new List<RelicResolvedState>();
        public List<GladeDiscoveredState> gladesDiscovered = new List<GladeDiscoveredState>();
        public List<StartedTradeRouteState> tradeRoutesCollected = new List<StartedTradeRouteState>();
        public List<string> cornerstonesPicked = new List<string>();
        public List<string> altarCornerstonesPicked = new List<string>();
    }
}
