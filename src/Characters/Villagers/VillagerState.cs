/*
 * Holds a villager's serializable state on top of the actor state: identity, workplace and house,
 * leaving and needs data, perks and resolve effects.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.State;

namespace Rendania.Characters.Villagers
{
    [Serializable]
    public class VillagerState : ActorState
    {
        public string name;
        public string race;
        public string profession;
        public bool isMale;
        public bool isLeaving;
        public bool inWorkplaceTransition;
        public int workplace = -1;
        public int house;
        public string lossReason;
        public VillagerNeedsBrain.NeedPhase needPhase;
        public float lastNeedsFulfillment;
        public VillagerPerksState perks = new VillagerPerksState();
        /// <summary>
        /// Both collections are created with the state, so a new villager never starts with null
        /// perks or resolve effects.
        /// </summary>
        public Dictionary<string, ResolveEffectState> resolveEffects = new Dictionary<string, ResolveEffectState>();
    }
}
