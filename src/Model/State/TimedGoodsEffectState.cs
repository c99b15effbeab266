using System;
using Rendania.Model.Effects;

namespace Rendania.Model.State
{
    // An effect that changes goods at intervals of game time
    [Serializable]
    public class TimedGoodsEffectState
    {
        public string model;
        public float nextTick;
        public EffectContextType contextType;
        public string contextModel;
        public int contextId;
    }
}
