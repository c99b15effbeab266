/*
 * Changes the shared sacrifice-stack bonus by amount on apply and back on remove, then fires
 * OnSacrificeStacksChanged after each change so listeners can react. It fits only while hearth
 * sacrifice is not blocked, reports hearths as impacted, and treats an amount above zero as
 * positive.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Bonus Sacrifice Stacks")]
    public class BonusSacrificeStacksEffectModel : EffectModel
    {
        /// <summary>
        /// Defaults to -1, which IsPositive reports as not positive.
        /// </summary>
        public int amount = -1;

        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;
        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusSacrificeStacks += amount;
            // The notification follows the state write, so a subscriber that reads
            // bonusSacrificeStacks when notified sees the updated total.
            SO.EffectsService.OnSacrificeStacksChanged.OnNext();
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusSacrificeStacks -= amount;
            SO.EffectsService.OnSacrificeStacksChanged.OnNext();
        }

        public override string GetAmountText()
        {
            return $"{amount:+0;-0}";
        }

        public override string GetRawAmountText()
        {
            return $"{amount:0;0}";
        }

        public override int GetIntAmount()
        {
            return amount;
        }

        protected override Sprite GetDefaultIcon()
        {
            return overrideIcon;
        }

        protected override Color GetTypeColor()
        {
            return GetAmountColor(amount, false);
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return building is HearthModel;
        }

        protected override bool Fits()
        {
            // Reads the current value of the blocked flag on each call, so the effect stops
            // fitting once hearth sacrifice is blocked.
            return base.Fits() && !SO.EffectsService.IsHearthSacrificeBlocked.Value;
        }
    }
}
