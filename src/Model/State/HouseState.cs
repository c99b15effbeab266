using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class HouseState : BuildingState
    {
        public int bonusCapacity;
    }
}
