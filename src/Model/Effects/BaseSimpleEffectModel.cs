/*
 * Base for perks that carry no amount: no amount text, the override icon, the default color and no
 * impact on any building, so subclasses only supply OnApply and OnRemove.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    public abstract class BaseSimpleEffectModel : EffectModel
    {
        public override bool IsPerk => true;
        public override string GetAmountText()
        {
            return null;
        }

        protected override Sprite GetDefaultIcon()
        {
            return overrideIcon;
        }

        protected override Color GetTypeColor()
        {
            return GetDefaultColor();
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }
    }
}
