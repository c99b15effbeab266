using System;
using System.Collections.Generic;

namespace Rendania.Model
{
    /// <summary>
    /// Goods of which some are set aside for the one who will take them
    /// </summary>
    [Serializable]
    public class LockedGoodsCollection : GoodsCollection
    {
        public Dictionary<int, Good> locked = new Dictionary<int, Good>();

        public void Lock( int owner, Good good )
        {
            var taken = new Good( good.name, Math.Min( good.amount, GetAmount( good.name ) ) );
            Remove( taken );
            locked[owner] = taken;
        }

        public Good PeekLockedGood( int owner ) => locked[owner];

        /// <summary>
        /// Puts the owner's goods back, if it still holds any.
        /// </summary>
        public void SafeRelease( int owner )
        {
            if ( locked.Remove( owner, out var good ) )
                Add( good );
        }

        public void Release( int owner ) => SafeRelease( owner );

        /// <summary>
        /// The first good kept, no more than the amount; none when it keeps nothing.
        /// </summary>
        public Good PeekFirst( int maxAmount )
        {
            foreach ( var pair in goods )
                if ( pair.Value > 0 )
                    return new Good( pair.Key, Math.Min( pair.Value, maxAmount ) );
            return Good.None;
        }

        public Good Take( int owner )
        {
            locked.Remove( owner, out var good );
            return good;
        }
    }
}
