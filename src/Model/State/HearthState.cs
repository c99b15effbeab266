/*
 * Hearth fields on top of production state: hub index, burning time left, fire use, and two
 * sacrifice tables keyed by string.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class HearthState : ProductionBuildingState
    {
        public int hubIndex;
        public float burningTimeLeft;
        public bool isUsingFire;
        public Dictionary<string, int> sacrifices = new Dictionary<string, int>();
        public Dictionary<string, float> sacrificesTimeLeft = new Dictionary<string, float>();
    }
}
