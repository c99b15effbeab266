using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A seasonal effect that holds only while its condition does
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Seasonal Effects/Conditional" )]
    public class ConditionalSeasonalEffectModel : SO
    {
    }
}
