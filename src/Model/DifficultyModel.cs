using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A level of difficulty; a higher index is harder
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Difficulty" )]
    public class DifficultyModel : SO
    {
        public int index;
        public LocaText displayName;
        public string shortName;
        public float scoreMultiplier = 1f;
        public AscensionModifierModel[] modifiers;
        public float blightFootprintRate;
        public float blightCorruptionRate;
        public float metaCurrenciesGainRate = 1f;
    }
}
