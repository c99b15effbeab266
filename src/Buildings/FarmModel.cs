using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Farm" )]
    public class FarmModel : BuildingModel
    {
        public override bool IsProductionBuilding => true;
    }
}
