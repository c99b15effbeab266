/*
 * A workshop recipe asset: the good it makes, its input sets and production time.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Workshop" )]
    public class WorkshopRecipeModel : RecipeModel
    {
        public GoodRef producedGood;
        public GoodsSet[] requiredGoods;
        public float productionTime;
    }
}
