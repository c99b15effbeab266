using UnityEngine;

namespace Rendania.Buildings
{
    // A kind of rain engines that a workshop can have
    [CreateAssetMenu( menuName = "Rendania/Buildings/Rainpunk" )]
    public class RainpunkModel : SO
    {
    }
}
