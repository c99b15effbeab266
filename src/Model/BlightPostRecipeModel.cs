/*
 * A workshop recipe asset type for blight posts, adding no fields.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Blight Post" )]
    public class BlightPostRecipeModel : WorkshopRecipeModel
    {
    }
}
