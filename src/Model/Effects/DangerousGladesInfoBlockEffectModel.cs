/*
 * Blocks dangerous glade info by registering this effect's Name with EffectsService, and lifts the
 * block for that same Name on removal.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Dangerous Glades Info Block")]
    public class DangerousGladesInfoBlockEffectModel : EffectModel
    {
        public override bool IsPerk => true;
        public override bool IsPositive => false;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.EffectsService.BlockDangerousGladesInfo(Name);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.EffectsService.RemoveDangerousGladeInfoBlock(Name);

        public override string GetAmountText() => null;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        public override bool HasImpactOn(BuildingModel building) => false;
        protected override Color GetTypeColor() => SO.Settings.RewardColorExplosion;

        /// <summary>
        /// The effect is offered only while the current value of EffectsService.GladeInfo is false.
        /// </summary>
        protected override bool Fits() => base.Fits() && !SO.EffectsService.GladeInfo.Value;
    }
}
