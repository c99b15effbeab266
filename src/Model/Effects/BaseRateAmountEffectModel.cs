/*
 * Base for perks driven by a float rate. The description gets the percentage text from
 * GetAmountText, the amount sets the color, and subclasses add and remove the rate in state.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    public abstract class BaseRateAmountEffectModel : EffectModel
    {
        /// <summary>
        /// Subclasses add this value on apply and subtract it on remove, so it must not change
        /// while the effect is active.
        /// </summary>
        public float amount;

        public override bool IsPerk => true;
        protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());
        protected override string GetDescriptionInfo => "{0} - amount as %";

        public override string GetAmountText()
        {
            return GetPercentage(amount, false, false);
        }

        public override float GetFloatAmount()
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
    }
}
