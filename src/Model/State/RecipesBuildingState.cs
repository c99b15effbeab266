/*
 * Adds a list of productions whose type each subclass picks through TProduction, which must derive
 * from ProductionState.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Model.State
{
    [Serializable]
    public class RecipesBuildingState<TProduction> : ProductionBuildingState where TProduction : ProductionState
    {
        public List<TProduction> productions = new List<TProduction>();
    }
}
