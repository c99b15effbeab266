using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A deposit of goods that the map can hold
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Map/Resource Deposit" )]
    public class ResourceDepositModel : SO
    {
        public GoodRef refGood;
    }
}
