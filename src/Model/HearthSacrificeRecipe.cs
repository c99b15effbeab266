using UnityEngine;

namespace Rendania.Model
{
    // A sacrifice made in the hearth, which can be stacked up to its level
    [CreateAssetMenu( menuName = "Rendania/Recipes/Hearth Sacrifice" )]
    public class HearthSacrificeRecipe : RecipeModel
    {
        public int maxLevel;
    }
}
