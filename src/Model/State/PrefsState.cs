using System;

namespace Rendania.Model.State
{
    // The player's choices for this game
    [Serializable]
    public class PrefsState
    {
        public bool autoCollectTradeRoutes;
    }
}
