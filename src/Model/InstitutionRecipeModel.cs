/*
 * Recipe asset naming a served need and required goods; isGoodConsumed starts true.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Institution" )]
    public class InstitutionRecipeModel : RecipeModel
    {
        public NeedModel servedNeed;
        public bool isGoodConsumed = true;
        public GoodsSet requiredGoods;
    }
}
