/*
 * A rain catcher's making adds nothing to the common production state.
 */
using System;

namespace Rendania.Buildings
{
  [Serializable]
  public class RainCatcherProductionState : ProductionState
  {
  }
}
