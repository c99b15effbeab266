using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/House" )]
    public class HouseModel : BuildingModel
    {
        public int housingPlaces;
    }
}
