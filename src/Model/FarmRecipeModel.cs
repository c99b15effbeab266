/*
 * A farm recipe asset type that adds one produced good reference.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Farm" )]
    public class FarmRecipeModel : RecipeModel
    {
        public GoodRef producedGood;
    }
}
