// Stand-in for the input system's ReadOnlyArray (UnityEngine.InputSystem.Utilities): a read-only view of an array.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    public readonly struct ReadOnlyArray<T> : IReadOnlyList<T>
    {
        readonly T[] items;

        internal ReadOnlyArray( T[] items )
        {
            this.items = items;
        }

        public int Count => items?.Length ?? 0;

        /// <summary>
        /// Unchecked here: a bad index throws IndexOutOfRangeException, where the input system
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public T this[ int index ] => items[ index ];

        public IEnumerator<T> GetEnumerator() => ( (IEnumerable<T>)( items ?? Array.Empty<T>() ) ).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
