/*
 * Serializable editor reference pairing a GoodModel asset with an amount, converted by name into a
 * Good value for runtime use. Icon and GetNameWithIcon use null-conditional access on good, while
 * Name, DisplayName and ToGood dereference it directly.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class GoodRef
    {
        public int amount;
        public GoodModel good;

        public string Name => good.Name;
        public string DisplayName => good.displayName.Text;
        public Sprite Icon => good?.icon;

        public Good ToGood()
        {
            return new Good( good.Name, amount );
        }

        public string ToIconString()
        {
            return ToGood().ToIconString();
        }

        public override string ToString()
        {
            return ToGood().ToString();
        }

        public string GetNameWithIcon()
        {
            return good?.GetNameWithIcon();
        }
    }
}
