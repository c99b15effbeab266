using System;

namespace Rendania.Model.State
{
    // Everything that outlives a single game, saved by MetaStateService
    [Serializable]
    public class MetaState
    {
        public CreditsState credits = new CreditsState();
        public IronmanState ironman = new IronmanState();
        public NarrationState narration = new NarrationState();
    }
}
