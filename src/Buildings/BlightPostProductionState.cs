/*
 * Serializable production state of a blight post, adding nothing to ProductionState.
 */
using System;

namespace Rendania.Buildings
{
  [Serializable]
  public class BlightPostProductionState : ProductionState
  {
  }
}
