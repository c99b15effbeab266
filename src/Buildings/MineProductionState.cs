/*
 * A mine's making adds nothing to the common production state.
 */
using System;

namespace Rendania.Buildings
{
  [Serializable]
  public class MineProductionState : ProductionState
  {
  }
}
