/*
 * Compares AnimHookType values with == and hashes each by its integer value.
 */
using System.Collections.Generic;

namespace Rendania.MapObjects {

    public readonly struct AnimHookTypeComparer : IEqualityComparer<AnimHookType>
    {
        public bool Equals(AnimHookType x, AnimHookType y) => x == y;

        public int GetHashCode(AnimHookType obj) => (int)obj;
    }
}
