using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/World/Seal" )]
    public class WorldSealModel : SO
    {
    }
}
