/*
 * Registers a model tag with the fitness service as a locked-effects tag while the effect is
 * applied and unregisters it on removal. The effect shows the common negative color instead of the
 * default color it inherits from the simple-effect base.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Block Effects By Tag")]
    public class BlockEffectsByTagEffectModel : BaseSimpleEffectModel
    {
        public ModelTag tag;
        
        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.FitnessService.AddLockedEffectsTag(tag);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.FitnessService.RemoveLockedEffectsTag(tag);
        }

        protected override Color GetTypeColor()
        {
            return SO.Settings.RewardColorCommonNegative;
        }
    }
}
