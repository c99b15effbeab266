/*
 * Shared base for perks driven by one integer amount. Subclasses change state in OnApply and
 * OnRemove, while this class supplies description formatting, signed and unsigned amount text, the
 * icon and an amount-based color.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    public abstract class BaseAmountEffectModel : EffectModel
    {
        public int amount = 1;

        public override bool IsPerk => true;
        protected override string FormatedDescription => TryFormat(description.Text, amount);
        protected override string GetDescriptionInfo => "{0} - amount";
        protected virtual bool HasAmountInfo => false;
        protected virtual string GetAmountInfo => "";

        public override string GetAmountText()
        {
            // The zero value uses the positive section, so 3 gives "+3", 0 gives "+0" and -2 gives
            // "-2".
            return $"{amount:+0;-0}";
        }

        public override int GetIntAmount()
        {
            return amount;
        }

        public override string GetRawAmountText()
        {
            // Neither section carries a sign, so -2 prints "2".
            return $"{amount:0;0}";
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
