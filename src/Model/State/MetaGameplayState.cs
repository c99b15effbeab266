/*
 * Holds whether a game is running, the tutorial and storage view flags, tracked goods, and storage
 * limits per name.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The player's choices that outlive a game
    [Serializable]
    public class MetaGameplayState
    {
        public bool hasActiveGame;
        public bool mainTutorialFinished;
        public bool isUsingGridStorageView;
        public List<string> trackedGoods = new List<string>();
        /// <summary>
        /// Activation is a separate list from the limit values, so turning a limit on and setting
        /// its number are separate updates.
        /// </summary>
        public List<string> mainStoragesLimitsActivation = new List<string>();
        public Dictionary<string, int> mainStoragesLimits = new Dictionary<string, int>();
        public Dictionary<string, int> internalStoragesLimits = new Dictionary<string, int>();
    }
}
