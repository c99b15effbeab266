using System.Collections.Generic;
using System.Linq;

namespace Rendania.Services
{
    public static class ListShuffler
    {
        public static bool HasIndex<T>( IList<T> list, int index ) => index >= 0 && index < list.Count;

        /// <summary>
        /// Shuffles the list in place and returns it.
        /// </summary>
        public static List<T> Shuffle<T>( this List<T> list )
        {
            for ( var i = list.Count - 1; i > 0; i-- )
            {
                var j = RNG.Int( 0, i + 1 );
                ( list[i], list[j] ) = ( list[j], list[i] );
            }

            return list;
        }

        public static List<T> ShuffleToNew<T>( this IEnumerable<T> source ) => source.ToList().Shuffle();
    }
}
