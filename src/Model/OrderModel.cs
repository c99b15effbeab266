using Rendania.Model.Orders;
using UnityEngine;

namespace Rendania.Model
{
    // An order: sets of objectives, one of which is drawn, and their rewards
    [CreateAssetMenu( menuName = "Rendania/Order" )]
    public class OrderModel : SO
    {
        public LocaText displayName;
        // The slots of its tier offer it; none for an order that something else starts, as the seal does
        [AllowedNull] public OrderTierModel tier;
        public OrderLogicsSet[] logicsSets;
        public EffectModel[] rewards;
    }
}
