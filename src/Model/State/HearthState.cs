using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class HearthState : ProductionBuildingState
    {
        public int hubIndex;
        public float burningTimeLeft;
        public bool isUsingFire;
    }
}
