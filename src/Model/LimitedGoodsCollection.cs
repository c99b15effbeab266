/*
 * Adds per-good limits and space reservations to GoodsCollection. Free space is limit minus stored
 * minus reserved: limit 10, stored 4 and reserved 3 leave 3. Add does not check limits, so stored
 * can exceed a limit and free space can go negative.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// Goods brought in up to a limit of each; space is reserved for the goods on their way
    /// </summary>
    [Serializable]
    public class LimitedGoodsCollection : GoodsCollection
    {
        public Dictionary<string, int> limits = new Dictionary<string, int>();
        public Dictionary<string, int> reserved = new Dictionary<string, int>();

        public void SetLimits( IEnumerable<Good> limitsToSet )
        {
            foreach ( var good in limitsToSet )
                limits[good.name] = good.amount;
        }

        public int GetLimit( string name ) => limits.GetSafe( name );

        public int GetLimitLeft( string name ) => GetLimit( name ) - GetAmount( name );

        public int GetUnreservedSpaceLeft( string name ) => GetLimitLeft( name ) - reserved.GetSafe( name );

        public bool CanReserveAny( string name ) => GetUnreservedSpaceLeft( name ) > 0;

        public void ReserveSpace( Good good ) => reserved[good.name] = reserved.GetSafe( good.name ) + good.amount;

        public void UnreserveSpace( Good good ) => reserved[good.name] = Mathf.Max( 0, reserved.GetSafe( good.name ) - good.amount );

        /// <summary>
        /// Only goods with a limit are checked, and reservations are ignored; with no limits set,
        /// All returns true.
        /// </summary>
        public bool IsFull() => limits.All( l => GetAmount( l.Key ) >= l.Value );
    }
}
