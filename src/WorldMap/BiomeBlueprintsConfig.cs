using System;

namespace Rendania.WorldMap
{
    [Serializable]
    public class BiomeBlueprintsConfig
    {
        /// <summary>
        /// The altar's charges that offer a pick; reputation points reach them one by one.
        /// </summary>
        public int[] altarCharges;
    }
}
