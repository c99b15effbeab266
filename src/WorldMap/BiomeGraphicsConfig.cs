using System;
using UnityEngine;

namespace Rendania.WorldMap
{
    // How a biome looks: the fog over its undiscovered glades
    [Serializable]
    public class BiomeGraphicsConfig
    {
        public Material gladesDefaultFogMaterial;
    }
}
