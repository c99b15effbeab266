using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Institution" )]
    public class InstitutionRecipeModel : RecipeModel
    {
        public NeedModel servedNeed;
        public GoodsSet requiredGoods;
    }
}
