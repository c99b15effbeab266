/*
 * Adds a corruption modifier, applied per removed cyst, to the shared effects state on apply and
 * takes it back on remove. The effect fits only while blight is active and reports blight posts as
 * the only buildings it impacts.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Bonus Corruption Per Removed Cyst")]
    public class BonusCorruptionPerRemovedCystEffectModel : EffectModel
    {
        /// <summary>
        /// Defaults to -50. IsPositive treats negative values as beneficial, and GetTypeColor
        /// passes true to GetAmountColor alongside that.
        /// </summary>
        public int amount = -50;

        public override bool IsPerk => true;
        public override bool IsPositive => amount < 0;
        /// <summary>
        /// The description uses the unsigned text, so the default -50 reads as "50" and any sign
        /// has to come from the localized text.
        /// </summary>
        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount";
        

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusCorruptionPerRemovedCyst += amount;
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            // Subtracting the same amount restores the earlier total only if amount has not
            // changed since apply.
            SO.StateService.Effects.bonusCorruptionPerRemovedCyst -= amount;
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
            return GetAmountColor(amount, true);
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return building is BlightPostModel;
        }

        protected override bool Fits()
        {
            return base.Fits() && SO.ConditionsService.IsBlightActive();
        }
    }
}
