/*
 * Editor-created settings asset holding three production-finished effect references, one each for
 * extra, default and absent production slots.
 */
using Rendania.Buildings.UI;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Settings/GamePrefabs" )]
    public class GamePrefabs : SO
    {
        
        public BuildingProductionFinishedEffect extraProductionSlotEffect;
        public BuildingProductionFinishedEffect defaultProductionSlotEffect;
        public BuildingProductionFinishedEffect noProductionSlotEffect;
    }
}
