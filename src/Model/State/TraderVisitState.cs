using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // A trader in the settlement with the goods and effects it sells
    [Serializable]
    public class TraderVisitState
    {
        public string trader;
        public float arrivalTime;
        public Good[] goods = new Good[0];
        /// <summary>
        /// The effects on sale; true once bought.
        /// </summary>
        public Dictionary<string, bool> effects = new Dictionary<string, bool>();
        public bool isExtra;
        public int sourceId;
    }
}
