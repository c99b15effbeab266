using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class RelicState
    {
        public bool investigationFinished;
        public float bonusWorkingTimeRate;
        public int decisionIndex;
    }
}
