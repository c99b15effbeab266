/*
 * Relic fields on top of production state: investigation flags, work progress, working time bonus,
 * chosen decision index and locked rewards.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class RelicState : ProductionBuildingState
    {
        public bool investigationStarted;
        public bool investigationFinished;
        public float workProgress;
        public float bonusWorkingTimeRate;
        public int decisionIndex;
        public LockedGoodsCollection rewards = new LockedGoodsCollection();
    }
}
