/*
 * Reputation numbers of a biome, serialized inside its asset.
 */
using System;

namespace Rendania.WorldMap
{
    [Serializable]
    public class BiomeReputationConfig
    {
        public float baseGracePeriod;
        public float reputationToWin;
        public float reputationPenaltyToLoose;
    }
}
