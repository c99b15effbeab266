using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The altar's charges: what may pay for its picks, and the pick on offer
    [Serializable]
    public class AltarChargesState
    {
        /// <summary>
        /// None until the altar service sets the altar up in a new game.
        /// </summary>
        public List<string> allowedCurrency;
        public List<string> allowedRaces;
        public bool villagersAllowed;
        public int lastPickedCharge;
        public List<string> currentPick;
    }
}
