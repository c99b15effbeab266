/*
 * Production building state with its stored goods in a LockedGoodsCollection.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class StorageState : ProductionBuildingState
    {
        public LockedGoodsCollection goods = new LockedGoodsCollection();
    }
}
