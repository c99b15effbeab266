/*
 * Serializable good reference with an integer weight for weighted selection through IWeightable.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class GoodRefWeight : IWeightable<Good>
    {
        /// <summary>
        /// The Range attribute only limits the inspector; values set from code are not checked.
        /// </summary>
        [Range( 1, 100 )] public int weight = 1;
        public GoodModel good;
        public int amount;

        public string Name => good.Name;
        public string DisplayName => good.displayName.Text;
        public int Weight => weight;
        /// <summary>
        /// Builds a fresh Good from the model's Name and amount on each access.
        /// </summary>
        public Good Value => ToGood();

        public Good ToGood()
        {
            return new Good( good.Name, amount );
        }

        public override string ToString()
        {
            return ToGood().ToString();
        }
    }
}
