using System;
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.WorldMap
{
    [Serializable]
    public class BiomeBlueprintsConfig
    {
        /// <summary>
        /// Given in every game of the biome, so never drawn as a reward.
        /// </summary>
        public List<BuildingModel> obligatoryBlueprints = new List<BuildingModel>();
    }
}
