using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
    // A building where villagers work, one at each of its workplaces
    public abstract class ProductionBuilding : Building
    {
        public abstract ProductionBuildingState ProductionState { get; }

        public Vector3 Entrance => transform.position;

        public bool IsWorkplaceReserved( int workplace ) => ProductionState.workers[workplace] != 0;
    }
}
