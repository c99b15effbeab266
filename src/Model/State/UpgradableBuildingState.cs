using System;

namespace Rendania.Model.State
{
    // What the upgrades bought for a building add to it
    [Serializable]
    public class UpgradableBuildingState
    {
        public int level;
        public float productionRateBonus;
        public int workersExtraCapacity;
    }
}
