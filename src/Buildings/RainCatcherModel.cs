using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/RainCatcher" )]
    public class RainCatcherModel : BuildingModel
    {
        public WorkshopRecipeModel[] recipes;
    }
}
