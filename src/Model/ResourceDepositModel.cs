using UnityEngine;

namespace Rendania.Model
{
    // A deposit of goods that the map can hold
    [CreateAssetMenu( menuName = "Rendania/Map/Resource Deposit" )]
    public class ResourceDepositModel : SO
    {
        public GoodRef refGood;
    }
}
