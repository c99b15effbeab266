/*
 * Turns on one shared flag, altarActive in the effects state, while the effect is applied and
 * turns it off on removal. The effect is always a positive perk, always fits, has no amount text,
 * impacts no building and uses the common positive reward color.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Altar Activation")]
    public class AltarActivationEffectModel : EffectModel
    {
        public override bool IsPerk => true;
        public override bool IsPositive => true;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            // The flag is a plain bool rather than a count, so one removal clears it even after
            // several applications.
            SO.StateService.Effects.altarActive = true;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.altarActive = false;
        }

        public override string GetAmountText()
        {
            return null;
        }

        protected override Sprite GetDefaultIcon()
        {
            return overrideIcon;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }

        protected override Color GetTypeColor()
        {
            return SO.Settings.RewardColorCommonPositive;
        }

        protected override bool Fits()
        {
            return true;
        }
    }
}
