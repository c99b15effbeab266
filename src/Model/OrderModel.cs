using Rendania.Model.Orders;
using UnityEngine;

namespace Rendania.Model
{
    // An order: sets of objectives, one of which is drawn, and their rewards
    [CreateAssetMenu( menuName = "Rendania/Order" )]
    public class OrderModel : SO
    {
        public LocaText displayName;
        public OrderLogicsSet[] logicsSets;
        public EffectModel[] rewards;
    }
}
