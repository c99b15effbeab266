/*
 * Serializable state of one route: its target town and that town's name, the good, fuel and price
 * it carries, and its timing and progress.
 */
using System;

namespace Rendania.Model.State
{
    // A caravan on its way to a town
    [Serializable]
    public class RouteState
    {
        public int townId;
        public string townName;
        public bool hasStaticName;
        public Good good;
        public Good fuel;
        public Good price;
        public float startTime;
        public float travelTime;
        public int offerAmount;
        public float progress;
    }
}
