using Rendania.Model;
using UnityEngine;

namespace Rendania.WorldMap
{
    // An upgrade of the capital, bought with meta currencies
    [CreateAssetMenu( menuName = "Rendania/World/Capital Upgrade" )]
    public class CapitalUpgradeModel : SO
    {
        public MetaCurrencyRef[] price;
    }
}
