using System;
using System.Collections.Generic;
using Rendania.Characters.Villagers;

namespace Rendania.Model.State
{
    [Serializable]
    public class VillagerState : ActorState
    {
        public string race;
        public string profession;
        public bool isMale;
        public bool isLeaving;
        public bool inWorkplaceTransition;
        public int workplace = -1;
        public int house;
        public VillagerNeedsBrain.NeedPhase needPhase;
        public float lastNeedsFulfillment;
        public VillagerPerksState perks = new VillagerPerksState();
        public Dictionary<string, ResolveEffectState> resolveEffects = new Dictionary<string, ResolveEffectState>();
    }
}
