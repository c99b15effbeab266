/*
 * Records a resolved relic's model, its chosen decision index and the time.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class RelicResolvedState
    {
        public string model;
        public int decisionIndex;
        public float time;
    }
}
