/*
 * Collector state adding a list of recipe states, which stays empty until the collector's SetUp
 * fills it.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  [Serializable]
  public class CollectorState : RecipesBuildingState<CollectorProductionState>
  {
    public List<RecipeState> recipes = new List<RecipeState>();
  }
}
