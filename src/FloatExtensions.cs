using System;
using UnityEngine;

namespace Rendania
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Rounds halves away from zero, as taught in school: 4.5 gives 5.
        /// </summary>
        public static int RoundToIntMath( this float value ) => (int)Math.Round( value, MidpointRounding.AwayFromZero );

        public static int RoundToInt( this float value ) => Mathf.RoundToInt( value );

        public static int FloorToInt( this float value ) => Mathf.FloorToInt( value );

        public static int RoundToPerc( this float value ) => ( value * 100f ).RoundToIntMath();
    }
}
