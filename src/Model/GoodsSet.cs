/*
 * Serializable group of good references from which GoodsSetContainersExtension.ToGoods picks one
 * entry by index.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public class GoodsSet
    {
        public GoodRef[] goods;
    }
}
