/*
 * A seal building with its list of kits, each of which holds orders.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class SealState : BuildingState
    {
        public List<SealKitState> kits = new List<SealKitState>();
    }
}
