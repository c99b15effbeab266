using Rendania.Model;
using UnityEngine;

namespace Rendania.WorldMap
{
    [CreateAssetMenu( menuName = "Rendania/World/Biome" )]
    public class BiomeModel : SO
    {
        public LocaText displayName;
    }
}
