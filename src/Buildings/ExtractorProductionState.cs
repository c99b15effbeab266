/*
 * Serializable production state of an extractor, adding nothing to ProductionState.
 */
using System;

namespace Rendania.Buildings
{
  [Serializable]
  public class ExtractorProductionState : ProductionState
  {
  }
}
