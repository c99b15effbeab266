using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class StorageState : BuildingState
    {
        public LockedGoodsCollection goods = new LockedGoodsCollection();
    }
}
