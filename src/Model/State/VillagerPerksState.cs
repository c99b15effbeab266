using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // What the perks a villager holds add to it
    [Serializable]
    public class VillagerPerksState
    {
        public float bonusBreakTimeRate;
        public float speedFactor;
        public float chanceForExtraConsumption;
        public List<string> otherPerks = new List<string>();
    }
}
