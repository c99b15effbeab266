/*
 * Saved state of a blight post: recipe productions typed as BlightPostProductionState through the
 * base class, plus stored ingredients, recipe states and extra burning time.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Model.State
{
    [Serializable]
    public class BlightPostState : RecipesBuildingState<BlightPostProductionState>
    {
        public GoodsCollection ingredientsStorage = new GoodsCollection();
        public List<BlightPostRecipeState> recipes = new List<BlightPostRecipeState>();
        public float bonusBurningTime;
    }
}
