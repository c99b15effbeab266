using UnityEngine;

namespace Rendania.Buildings
{
    // A perk that a race's characteristic gives the buildings of a tag
    [CreateAssetMenu( menuName = "Rendania/Buildings/Perk" )]
    public class BuildingPerkModel : SO
    {
    }
}
