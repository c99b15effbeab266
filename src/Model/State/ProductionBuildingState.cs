using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class ProductionBuildingState : BuildingState
    {
        /// <summary>
        /// The villager working at each workplace; 0 where none does.
        /// </summary>
        public int[] workers = new int[0];
        public List<int> carts = new List<int>();
        public LockedGoodsCollection production = new LockedGoodsCollection();
        public UpgradableBuildingState upgrades = new UpgradableBuildingState();
    }
}
