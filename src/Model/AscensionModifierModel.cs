using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// An effect that a level of difficulty adds to the game, early or late in its start
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Ascension Modifier" )]
    public class AscensionModifierModel : SO
    {
        public EffectModel effect;
        public bool isEarlyEffect;
        public bool isShown;
    }
}
