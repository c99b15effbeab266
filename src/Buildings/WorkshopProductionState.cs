/*
 * Serializable production state of a workshop; it adds nothing to the base.
 */
using System;

namespace Rendania.Buildings
{
  [Serializable]
  public class WorkshopProductionState : ProductionState
  {
  }
}
