/*
 * Gathers extension helpers for dictionaries, lists and named models. They cover lookups and
 * counters that default missing keys, in-place shuffles and random picks drawn from RNG, weighted
 * draws, lookup by id, and comma-joined name lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendania.Model;

namespace Rendania
{
    public static class CollectionsExtensions
    {
        public static void AddSafe<TKey, TValue>( this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value )
        {
            // A missing key gets a new list first, so the values for one key gather in one list in
            // the order they were added.
            if ( !dictionary.TryGetValue( key, out var list ) )
                dictionary[key] = list = new List<TValue>();

            list.Add( value );
        }

        public static TValue GetSafe<TKey, TValue>( this IDictionary<TKey, TValue> dictionary, TKey key ) =>
            dictionary.TryGetValue( key, out var value ) ? value : default;

        /// <summary>
        /// An absent key counts as 0 through GetSafe. Change(d, k, 3) on an empty dictionary stores
        /// 3, and a second call with -1 leaves 2.
        /// </summary>
        public static void Change<TKey>( this IDictionary<TKey, int> dictionary, TKey key, int amount ) =>
            dictionary[key] = dictionary.GetSafe( key ) + amount;

        public static void Change<TKey>( this IDictionary<TKey, float> dictionary, TKey key, float amount ) =>
            dictionary[key] = dictionary.GetSafe( key ) + amount;

        public static IEnumerable<string> SelectNames<T>( this IEnumerable<T> models ) where T : SO => models.Select( m => m.Name );

        public static List<string> ToNamesList<T>( this IEnumerable<T> models ) where T : SO => models.SelectNames().ToList();

        /// <summary>
        /// Shuffles the list in place and returns it.
        /// </summary>
        public static List<T> Shuffle<T>( this List<T> list )
        {
            // Going from the last index down, each slot swaps with one drawn from RNG.Int(0, i +
            // 1), so it may keep its own element. A list of 0 or 1 items is left unchanged.
            for ( var i = list.Count - 1; i > 0; i-- )
            {
                var j = RNG.Int( 0, i + 1 );
                ( list[i], list[j] ) = ( list[j], list[i] );
            }

            return list;
        }

        /// <summary>
        /// Shuffles a copy, so the source keeps its order.
        /// </summary>
        public static List<T> ShuffleToNew<T>( this IEnumerable<T> source ) => source.ToList().Shuffle();

        /// <summary>
        /// The state of the id; null when there is none.
        /// </summary>
        public static T GetById<T>( this List<T> list, int id ) where T : IIdentifiable => list.Find( s => s.Id == id );

        public static bool HasIndex<T>( this IList<T> list, int index ) => index >= 0 && index < list.Count;

        /// <summary>
        /// Each value is drawn with the chance of its weight among all the weights.
        /// </summary>
        public static T GetWeightedRandom<T>( this IList<IWeightable<T>> items )
        {
            // With weights 1 and 3 the roll is drawn below the total of 4. Subtracting 1 leaves it
            // below zero only for roll 0, so the first item wins one time in four and the second
            // the rest.
            var roll = RNG.Int( 0, items.Sum( i => i.Weight ) );
            foreach ( var item in items )
            {
                roll -= item.Weight;
                if ( roll < 0 )
                    return item.Value;
            }

            // An empty list reaches this line, since the loop never runs, and gets the default
            // value.
            return default;
        }

        /// <summary>
        /// Shuffles the array in place.
        /// </summary>
        public static void Shuffle<T>( this T[] array )
        {
            for ( var i = array.Length - 1; i > 0; i-- )
            {
                var j = RNG.Int( 0, i + 1 );
                ( array[ i ], array[ j ] ) = ( array[ j ], array[ i ] );
            }
        }

        public static T MinBy<T>( this IEnumerable<T> source, Func<T, float> key ) => Enumerable.MinBy( source, key );

        public static T MaxBy<T>( this IEnumerable<T> source, Func<T, float> key ) => Enumerable.MaxBy( source, key );

        public static T RandomElement<T>( this IEnumerable<T> source )
        {
            // A source that already is a list is indexed directly rather than copied. An empty
            // source gives default.
            var list = source as IList<T> ?? source.ToList();
            return list.Count == 0 ? default : list[RNG.Int( 0, list.Count )];
        }

        /// <summary>
        /// Names the elements that pass the filter, separated by commas, with a period at the end when the
        /// language uses them.
        /// </summary>
        public static string ToCommaSeparatedList<T>( this IEnumerable<T> source, bool usePeriods, Func<T, string> name, Func<T, bool> filter )
        {
            var sb = new StringBuilder( string.Join( ", ", source.Where( filter ).Select( name ) ) );
            // The period is added only when some element passed the filter, so nothing passing
            // gives an empty string rather than a lone period.
            if ( usePeriods && sb.Length > 0 )
                sb.Append( '.' );

            return sb.ToString();
        }
    }
}
