/*
 * A workshop recipe asset type for collectors, with no fields of its own.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipes/Collector" )]
    public class CollectorRecipeModel : WorkshopRecipeModel
    {
    }
}
