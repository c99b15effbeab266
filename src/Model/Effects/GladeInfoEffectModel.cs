/*
 * While active, grants glade information keyed by this effect's name, and removes it again on
 * removal. It is a positive perk with no amount text, using the override icon and the glade-info
 * colour.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Glade Info")]
    public class GladeInfoEffectModel : EffectModel
    {
        public override bool IsPerk => true;

        public override bool IsPositive => true;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.GrantGladeInfo(Name);
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.RemoveGladeInfo(Name);
        }

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorGladeInfo;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Drawable only when DangerousGladeInfo is already true and GladeInfo is still false. Once
        /// full glade info is on, the effect is no longer offered.
        /// </summary>
        protected override bool Fits() =>
            base.Fits()
            && SO.EffectsService.DangerousGladeInfo.Value
            && !SO.EffectsService.GladeInfo.Value;
    }
}
