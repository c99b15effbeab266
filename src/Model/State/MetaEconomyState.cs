using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class MetaEconomyState
    {
        /// <summary>
        /// Amount of each meta currency, by name.
        /// </summary>
        public Dictionary<string, int> currencies = new Dictionary<string, int>();
    }
}
