/*
 * Blocks consumption control by registering this effect's Name with EffectsService and unregisters
 * the same Name on removal, so the block is keyed by effect name rather than counted.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Consumption Control Block")]
    public class ConsumptionControlBlockEffectModel : EffectModel
    {
        public override bool IsPerk => true;
        public override bool IsPositive => false;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.EffectsService.BlockConsumptionControl(Name);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.EffectsService.RemoveConsumptionControlBlock(Name);

        public override string GetAmountText() => null;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;
        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// The effect is offered only while consumption control is not already blocked.
        /// </summary>
        protected override bool Fits() =>
            base.Fits() && !SO.EffectsService.IsConsumptionControlBlocked();

        /// <summary>
        /// On top of the base unlock rules, the effect unlocks only when the meta perks enable
        /// consumption control.
        /// </summary>
        public override bool IsUnlocked() =>
            base.IsUnlocked() && SO.MetaPerksService.IsConsumptionControlEnabled();
    }
}
