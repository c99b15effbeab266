/*
 * Also holds the favored race and its cooldown, newcomer timing, added recipes, cornerstone picks
 * and rerolls, per-race resolve and the fire effect.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;

namespace Rendania.Model.State
{
    // The game's content as it grows: the races revealed and the buildings unlocked
    [Serializable]
    public class GameplayState
    {
        public List<string> revealedRaces = new List<string>();
        public List<string> unlockedBuildings = new List<string>();
        public string favoredRace;
        public float favoringCooldownEnd;
        public float nextNewcomersTime;
        /// <summary>
        /// Maps a key to the names of the recipes added to it.
        /// </summary>
        public Dictionary<string, List<string>> addedRecipes = new Dictionary<string, List<string>>();
        public int cornerstonesRerollsLeft;
        public int reputationRewardsPicks;
        public List<RewardPickState> cornerstonesPicks = new List<RewardPickState>();
        public int seasonRewardsDrawn;
        /// <summary>
        /// One RaceResolveState per key, holding its resolve, reputation and leaving progress.
        /// </summary>
        public Dictionary<string, RaceResolveState> racesResolve = new Dictionary<string, RaceResolveState>();
        public string fireEffect;
    }
}
