using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A sacrifice made in the hearth, which can be stacked up to its level: each stack burns its good for
    /// the sacrifice's time and holds its effect while it burns
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Recipes/Hearth Sacrifice" )]
    public class HearthSacrificeRecipe : RecipeModel
    {
        public int maxLevel;
        public GoodRef good;
        public float burningTime;
        public EffectModel effect;
    }
}
