/*
 * Extension helpers that turn editor good references into Good values and merge collections of
 * Good values by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

namespace Rendania.Model
{
    public static class GoodsRefContainersExtension
    {
        public static Good[] ToGoods( this GoodRef[] goods )
        {
            // Keeps the order and length of the source array.
            return Array.ConvertAll( goods, g => g.ToGood() );
        }

        public static List<Good> ToGoodsList( this GoodRef[] goods )
        {
            return goods.Select( g => g.ToGood() ).ToList();
        }

        /// <summary>
        /// The separator is skipped after any element that is the same model as the last one, and
        /// Last re-enumerates goods on each iteration.
        /// </summary>
        public static string ToDisplayNames( this IEnumerable<GoodModel> goods, string separator )
        {
            var sb = new StringBuilder();
            foreach ( var good in goods )
            {
                sb.Append( good.displayName.Text );
                if ( good != goods.Last() )
                    sb.Append( separator );
            }

            return sb.ToString();
        }
    }

    public static class GoodsSetContainersExtension
    {
        /// <summary>
        /// Picks one reference from each set by matching index, e.g. indexes {2, 0} take the third
        /// good of the first set and the first of the second; equal lengths are asserted only when
        /// DebugModes.Assertions is on.
        /// </summary>
        public static Good[] ToGoods( this GoodsSet[] sets, int[] indexes )
        {
            if ( DebugModes.Assertions )
                UnityEngine.Assertions.Assert.IsTrue( sets.Length == indexes.Length );

            var goods = new Good[sets.Length];
            for ( int i = 0; i < sets.Length; i++ )
                goods[i] = sets[i].goods[indexes[i]].ToGood();

            return goods;
        }
    }

    public static class GoodsContainersExtension
    {
        /// <summary>
        /// Sums amounts per name and drops names whose total is zero or less, e.g. [a:3], [a:-3],
        /// [b:2] gives only [b:2]; a null name, as in Good.None, makes the dictionary throw.
        /// </summary>
        public static IEnumerable<Good> Unify( this IEnumerable<Good> goods )
        {
            var dict = new Dictionary<string, int>();
            foreach ( var good in goods )
            {
                if ( !dict.ContainsKey( good.name ) )
                    dict[good.name] = 0;

                dict[good.name] += good.amount;
            }

            return dict
                .Where( pair => pair.Value > 0 )
                .Select( pair => new Good( pair ) );
        }
    }
}
