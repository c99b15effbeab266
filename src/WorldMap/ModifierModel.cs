using Rendania.Model;
using UnityEngine;

namespace Rendania.WorldMap
{
    // A modifier of a world map field: an effect its settlement starts with
    [CreateAssetMenu( menuName = "Rendania/World/Modifier" )]
    public class ModifierModel : SO
    {
        public EffectModel effect;
    }
}
