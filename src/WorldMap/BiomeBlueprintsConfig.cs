using System;
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.WorldMap
{
    [Serializable]
    public class BiomeBlueprintsConfig
    {
        /// <summary>
        /// The altar's charges that offer a pick; reputation points reach them one by one.
        /// </summary>
        public int[] altarCharges;
        /// <summary>
        /// Given in every game of the biome, so never drawn as a reward.
        /// </summary>
        public List<BuildingModel> obligatoryBlueprints = new List<BuildingModel>();
    }
}
