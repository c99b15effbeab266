/*
 * Adds amount to the cornerstone rerolls left in gameplay state on apply and subtracts it on
 * remove, so a copy with the default amount of 1 grants one reroll. Stacked copies add up.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Cornerstones Rerolls")]
    public class CornerstonesRerollsEffectModel : EffectModel
    {
        public int amount = 1;

        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) => SO.StateService.Gameplay.cornerstonesRerollsLeft += amount;

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) => SO.StateService.Gameplay.cornerstonesRerollsLeft -= amount;

        public override string GetAmountText() => amount.ToString();

        public override int GetIntAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => GetAmountColor(amount, false);
        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// On top of the base unlock rules, the effect unlocks only when the meta state perks have
        /// reputationRewardsRerollEnabled set.
        /// </summary>
        public override bool IsUnlocked() =>
            base.IsUnlocked() && SO.MetaStateService.Perks.reputationRewardsRerollEnabled;
    }
}
