/*
 * Serializable production state of a collector, adding nothing to ProductionState.
 */
using System;

namespace Rendania.Buildings
{
  [Serializable]
  public class CollectorProductionState : ProductionState
  {
  }
}
