using UnityEngine;

namespace Rendania.WorldMap
{
    // A structure of the capital, built up level by level
    [CreateAssetMenu( menuName = "Rendania/World/Capital Structure" )]
    public class CapitalStructureModel : SO
    {
    }
}
