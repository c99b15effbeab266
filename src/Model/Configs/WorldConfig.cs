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
        public int mapRadius = 3;

        /// <summary>
        /// The biomes of the main tutorial's two games, in order.
        /// </summary>
        public BiomeModel firstTutorialBiome;
        public BiomeModel secondTutorialBiome;
    }
}
