/*
 * Record of a trade route, holding only its price.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class StartedTradeRouteState
    {
        public int price;
    }
}
