/*
 * A house's extra capacity and its residents, stored as ints.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class HouseState : BuildingState
    {
        public int bonusCapacity;
        public List<int> residents = new List<int>();
    }
}
