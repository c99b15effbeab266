/*
 * State of a farm field with nothing of its own; both of its constructors only pass through to
 * BuildingState.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  [Serializable]
  public class FarmfieldState : BuildingState
  {
    public FarmfieldState()
    {
    }

    public FarmfieldState(BuildingModel model, int id, int rotation, IEnumerable<Good> cost) : base(model, id, rotation, cost)
    {
    }
  }
}
