/*
 * Keeps goods amounts by name and a list of every name ever added. Add raises an amount and
 * records the name once; Remove lowers it but clamps at zero and never drops the name, so
 * WasCollected means held at some point, not held now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// Amounts of goods by name; remembers every good that was ever stored in it
    /// </summary>
    [Serializable]
    public class GoodsCollection
    {
        public Dictionary<string, int> goods = new Dictionary<string, int>();
        public List<string> collected = new List<string>();

        public int GetAmount( string name ) => goods.GetSafe( name );

        public bool WasCollected( string name ) => collected.Contains( name );

        public void Add( Good good )
        {
            goods[good.name] = GetAmount( good.name ) + good.amount;
            // The check keeps each name once, so adding Wood twice leaves one entry.
            if ( !WasCollected( good.name ) )
                collected.Add( good.name );
        }

        /// <summary>
        /// Never goes below zero.
        /// </summary>
        public void Remove( Good good ) => goods[good.name] = Mathf.Max( 0, GetAmount( good.name ) - good.amount );

        public void Remove( IEnumerable<Good> toRemove )
        {
            foreach ( var good in toRemove )
                Remove( good );
        }

        public bool Contains( Good good ) => GetAmount( good.name ) >= good.amount;

        public int CountAll() => goods.Values.Sum();
    }
}
