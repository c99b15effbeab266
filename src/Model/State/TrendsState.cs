using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The stock history of each good, category and the tracked goods, and the log of stock changes
    [Serializable]
    public class TrendsState
    {
        public Dictionary<string, int[]> goodsTrends = new Dictionary<string, int[]>();
        public Dictionary<string, int[]> goodsCategoriesTrends = new Dictionary<string, int[]>();
        public int[] trackedGoodsTrend;
        public int indexPointer;
        public int totalTicks;
        public float lastUpdate;
        public Dictionary<string, List<StorageOperation>> goodsOperations = new Dictionary<string, List<StorageOperation>>();
        public List<StorageOperation> queuedOperations = new List<StorageOperation>();
    }
}
