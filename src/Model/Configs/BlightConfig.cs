/*
 * Blight settings as one asset: starting effects, the hearth's base HP, a corruption rate per cyst
 * per second, the blight post fuel good, and two durations in float seconds or similar units.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Blight" )]
    public class BlightConfig : SO
    {
        public EffectModel[] initialEffects;
        public int hearthBaseHP;
        public float corruptioPerCystPerSecond;
        public GoodModel blightPostFuel;
        public float blightFightersPreparationTime;
        public float transitionDuration;
    }
}
