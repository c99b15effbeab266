/*
 * When applied, asks the effects service to grant an extra glade, keyed by this effect's name; the
 * simple-effect base supplies the remaining behaviour.
 */
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Extra Glade")]
    public class ExtraGladeEffectModel : BaseSimpleEffectModel
    {
        public Controller.Generator.GladeLevel glade;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.GrantExtraGlade(Name);
        }
    }
}
