using UnityEngine;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// The effect that plays over a building when a production finishes
    /// </summary>
    public class BuildingProductionFinishedEffect : MonoBehaviour
    {
    }
}
