using System;
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Model.State
{
    [Serializable]
    public class WorkshopState : RecipesBuildingState<WorkshopProductionState>
    {
        public GoodsCollection ingredientsStorage = new GoodsCollection();
        public List<WorkshopRecipeState> recipes = new List<WorkshopRecipeState>();
    }
}
