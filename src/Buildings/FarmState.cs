/*
 * Production state of a farm plus its recipe states, which Farm.SetUp fills when the list is
 * empty.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  [Serializable]
  public class FarmState : ProductionBuildingState
  {
    public List<RecipeState> recipes = new List<RecipeState>();
  }
}
