/*
 * True for indexes zero through Count minus one; otherwise false.
 */
using System.Collections.Generic;

namespace Rendania.Services
{
    public static class ListShuffler
    {
        public static bool HasIndex<T>( IList<T> list, int index ) => index >= 0 && index < list.Count;
    }
}
