/*
 * A recipe asset type for camps that adds one good reference, refGood.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Camp" )]
    public class CampRecipeModel : RecipeModel
    {
        public GoodModel refGood;
    }
}
