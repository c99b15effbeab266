using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The towns the settlement trades with, its caravans on the way and the traders' visits
    [Serializable]
    public class TradeState
    {
        /// <summary>
        /// None until the trade routes service makes the towns of a new game.
        /// </summary>
        public List<TradeTownState> tradeTowns;
        public List<RouteState> routes = new List<RouteState>();
        public int unseenCompletedTradeRoutes;
        public float lastDeparture;
        public List<string> assaultedTraders = new List<string>();
        public TraderVisitState visit;
        public List<TraderVisitState> extraVisits = new List<TraderVisitState>();
    }
}
