using UnityEngine;

namespace Rendania.Buildings.UI
{
    // The effect that plays over a building when a production finishes
    public class BuildingProductionFinishedEffect : MonoBehaviour
    {
    }
}
