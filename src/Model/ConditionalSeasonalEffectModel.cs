using UnityEngine;

namespace Rendania.Model
{
    // A seasonal effect that holds only while its condition does
    [CreateAssetMenu( menuName = "Rendania/Seasonal Effects/Conditional" )]
    public class ConditionalSeasonalEffectModel : SO
    {
    }
}
