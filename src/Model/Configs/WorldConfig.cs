using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/World" )]
    public class WorldConfig : SO
    {
        /// <summary>
        /// The biome where the seal stands.
        /// </summary>
        public BiomeModel sealedBiome;
    }
}
