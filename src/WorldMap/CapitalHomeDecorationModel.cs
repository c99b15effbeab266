using UnityEngine;

namespace Rendania.WorldMap
{
    // A decoration of the player's home in the capital, shown once a meta reward unlocked it
    [CreateAssetMenu( menuName = "Rendania/World/Home Decoration" )]
    public class CapitalHomeDecorationModel : SO
    {
    }
}
