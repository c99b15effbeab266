/*
 * Serializable good reference carrying its own chance between 0 and 1.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class GoodRefChance
    {
        [Range( 0f, 1f )] public float chance = 0.1f;
        public GoodModel good;
        public int amount;

        public string Name => good.Name;
        public string DisplayName => good.displayName.Text;

        public Good ToGood()
        {
            return new Good( good.Name, amount );
        }

        public override string ToString()
        {
            return ToGood().ToString();
        }

        /// <summary>
        /// Uses strict &lt;, unlike the percentage drop tables, which compare on a 0 to 100 scale
        /// with &lt;=.
        /// </summary>
        public bool Random()
        {
            return RNG.Float() < chance;
        }
    }
}
