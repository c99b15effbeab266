/*
 * Value type pairing a good name with an amount. Good.None marks absence with a null name and
 * amount -1, and IsNone treats any negative amount or none-name as absent. Operators always return
 * new values; subtraction clamps at zero while addition and multiplication do not. Equality and
 * hashing use both name and amount, so the same good with different amounts compares unequal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public struct Good
    {
        public static readonly Good None = new(null, -1);

        public string name;
        public int amount;

        public Good( string name, int amount = 1 )
        {
            this.name = name;
            this.amount = amount;
        }

        public Good( KeyValuePair<string, int> goodPair ) : this( goodPair.Key, goodPair.Value )
        {
        }

        public Good Clone()
        {
            return new Good( this.name, this.amount );
        }

        /// <summary>
        /// Negative amounts become zero, e.g. [name:-3] becomes [name:0]; non-negative amounts are
        /// kept.
        /// </summary>
        public Good Clamp()
        {
            return new Good( name, Mathf.Max( 0, amount ) );
        }

        public bool IsNone()
        {
            return amount < 0 || name.IsNone();
        }

        public override string ToString()
        {
            return $"[{name}:{amount}]";
        }

        /// <summary>
        /// The product is rounded with RoundToIntMath and not clamped, so a negative factor yields
        /// a negative amount.
        /// </summary>
        public static Good operator *( Good good, float multiplicator )
        {
            return new Good( good.name, ( good.amount * multiplicator ).RoundToIntMath() );
        }

        public static Good operator *( Good good, int multiplicator )
        {
            // A factor of 1 returns the value unchanged; other factors multiply without clamping.
            return multiplicator == 1
                ? good
                : new Good( good.name, good.amount * multiplicator );
        }

        public static Good operator +( Good good, int amountToAdd )
        {
            return new Good( good.name, good.amount + amountToAdd );
        }

        public static Good operator -( Good good, int amountToRemove )
        {
            // Never goes below zero: amount 2 minus 5 gives 0.
            return new Good( good.name, Mathf.Max( 0, good.amount - amountToRemove ) );
        }

        public static bool operator ==( Good g1, Good g2 )
        {
            return g1.amount == g2.amount && g1.name == g2.name;
        }

        public static bool operator !=( Good g1, Good g2 )
        {
            return g1.amount != g2.amount || g1.name != g2.name;
        }

        public override bool Equals( object obj )
        {
            if ( obj is not Good good )
                return false;

            return good.name == name
                   && good.amount == amount;
        }

        /// <summary>
        /// The name is lowercased to match sprite names in the rich-text sprite tag, e.g. amount 3
        /// renders as "3 &lt;sprite name=...&gt;".
        /// </summary>
        public string ToIconString()
        {
            return $"{amount} <sprite name={name.ToLowerInvariant()}>";
        }

        public string ToIconNameString( Settings settings )
        {
            return $"{amount} {settings.GetGood( name ).GetNameWithIcon()}";
        }

        /// <summary>
        /// Combines the name and amount hashes so values equal under Equals hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 221287967;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode( name );
            hashCode = hashCode * -1521134295 + amount.GetHashCode();
            return hashCode;
        }
    }
}
