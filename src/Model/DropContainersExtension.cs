/*
 * Rolls drop tables independently: each entry is tested against its own percentage chance, so the
 * returned list can hold none, some or all entries. The array overload forwards to the generic
 * enumerable version, and a third overload filters entries with a predicate before rolling.
 */
using Rendania.Model;
using System;
using System.Collections.Generic;

namespace Rendania.Model
{
    public static class DropContainersExtension
    {
        /// <summary>
        /// Draws a random data considering drop chances. May return empty list when all drops fail.
        /// </summary>
        public static List<T> GetRandom<T>( this IDrop<T>[] table )
        {
            return table.GetRandom<T, IDrop<T>>();
        }

        public static List<T> GetRandom<T, U>( this IEnumerable<U> table ) where U : IDrop<T>
        {
            var results = new List<T>();
            // Each candidate gets its own roll between 0 and 100, compared with Chance using <=,
            // so a Chance of 100 or more always passes and a Chance of 50 passes when the roll is
            // 50 or lower.
            foreach ( var candidate in table )
                if ( UnityEngine.Random.Range( 0f, 100f ) <= candidate.Chance )
                    results.Add( candidate.Value );

            return results;
        }
        
        public static List<T> GetRandom<T, U>( this IEnumerable<U> table, Predicate<T> predicate ) where U : IDrop<T>
        {
            var results = new List<T>();
            foreach ( var candidate in table )
                if ( predicate.Invoke( candidate.Value ) && UnityEngine.Random.Range( 0f, 100f ) <= candidate.Chance )
                    results.Add( candidate.Value );

            return results;
        }
    }
}
