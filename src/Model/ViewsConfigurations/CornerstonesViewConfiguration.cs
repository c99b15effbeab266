using UnityEngine;

namespace Rendania.Model.ViewsConfigurations
{
    // How a pick of cornerstones is shown
    [CreateAssetMenu( menuName = "Rendania/Views/Cornerstones" )]
    public class CornerstonesViewConfiguration : SO
    {
    }
}
