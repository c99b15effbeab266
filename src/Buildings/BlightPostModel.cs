using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Blight Post" )]
    public class BlightPostModel : BuildingModel
    {
    }
}
