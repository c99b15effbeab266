using Rendania.Model.Orders;
using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// An order: sets of objectives, one of which is drawn, and their rewards
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Order" )]
    public class OrderModel : SO
    {
        public LocaText displayName;
        /// <summary>
        /// The slots of its tier offer it; none for an order that something else starts, as the seal does
        /// </summary>
        [AllowedNull] public OrderTierModel tier;
        public OrderLogicsSet[] logicsSets;
        public EffectModel[] rewards;
    }
}
