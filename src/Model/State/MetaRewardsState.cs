using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class MetaRewardsState
    {
        /// <summary>
        /// Names of the rewards waiting to be granted.
        /// </summary>
        public List<string> rewardsToGrant = new List<string>();

        /// <summary>
        /// Names of the perk rewards granted so far.
        /// </summary>
        public List<string> activeRewards = new List<string>();

        public int expToGrant;
    }
}
