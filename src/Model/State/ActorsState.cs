using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class ActorsState
    {
        public List<VillagerState> villagers = new List<VillagerState>();
    }
}
