/*
 * Each list holds names and, being a List, keeps duplicates, so adding a name that is already
 * present stores it twice.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The content that meta rewards unlocked, by model names
    [Serializable]
    public class MetaContentState
    {
        public List<string> effects = new List<string>();
        public List<string> embarkEffects = new List<string>();
        public List<string> embarkEffectsMetaRewards = new List<string>();
        public List<string> embarkGoodsMetaRewards = new List<string>();
        public List<string> essentialBuildings = new List<string>();
        /// <summary>
        /// Maps a key to its own list of essential building names.
        /// </summary>
        public Dictionary<string, List<string>> essentialRacialBuildings = new Dictionary<string, List<string>>();
        public List<string> buildings = new List<string>();
        public List<string> races = new List<string>();
        public List<string> traders = new List<string>();
        public List<string> homeDecorations = new List<string>();
        /// <summary>
        /// Maps a name to an int rather than a flag, so each entry carries a number.
        /// </summary>
        public Dictionary<string, int> capitalStructures = new Dictionary<string, int>();
    }
}
