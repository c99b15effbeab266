/*
 * Groups ten sections, each created by its initializer, so a new MetaState has no null section.
 * When Newtonsoft loads a save that lacks a section, that section keeps its fresh default, because
 * the constructor runs first.
 */
using System;

namespace Rendania.Model.State
{
    // Everything that outlives a single game, saved by MetaStateService
    [Serializable]
    public class MetaState
    {
        public MetaContentState content = new MetaContentState();
        public CreditsState credits = new CreditsState();
        public MetaEconomyState economy = new MetaEconomyState();
        public MetaConditionsState gameConditions = new MetaConditionsState();
        public MetaGameplayState gameplay = new MetaGameplayState();
        public IronmanState ironman = new IronmanState();
        public NarrationState narration = new NarrationState();
        public MetaPerksState perks = new MetaPerksState();
        public MetaRewardsState rewards = new MetaRewardsState();
        public MetaStats stats = new MetaStats();
    }
}
