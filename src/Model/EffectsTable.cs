using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// The effects offered at a pick
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Effects Table" )]
    public class EffectsTable : SO
    {
        public EffectModel[] effects;

        public IEnumerable<EffectModel> GetAllEffects() => effects;
    }
}
