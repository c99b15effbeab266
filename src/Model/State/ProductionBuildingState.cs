using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class ProductionBuildingState : BuildingState
    {
        /// <summary>
        /// The villager working at each workplace; 0 where none does.
        /// </summary>
        public int[] workers = new int[0];
    }
}
