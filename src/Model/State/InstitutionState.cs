/*
 * Production building state with its own goods storage.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class InstitutionState : ProductionBuildingState
    {
        public GoodsCollection storage = new GoodsCollection();
    }
}
