using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Rain Catcher" )]
    public class RainCatcherModel : BuildingModel
    {
    }
}
