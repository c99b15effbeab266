/*
 * Serializable save data for one trade town: its name and place, the player's standing with it and
 * progress toward the next level, extra routes, and its current offers.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class TradeTownState
    {
        public int id;
        public string townName;
        public bool hasStaticName;
        public string biome;
        public string faction;
        public int distance;
        public int standingLevel;
        public int currentStandingValue;
        public int valueForLevelUp;
        public bool isMaxStanding;
        public int bonusRoutes;
        public List<TownOfferState> offers = new List<TownOfferState>();
    }
}
