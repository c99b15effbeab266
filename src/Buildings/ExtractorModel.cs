using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Extractor" )]
    public class ExtractorModel : BuildingModel
    {
    }
}
