using UnityEngine;

namespace Rendania.Model.Trade
{
    [CreateAssetMenu( menuName = "Rendania/Trade/Trader" )]
    public class TraderModel : SO
    {
        public LocaText displayName;
        public LocaText description;
        public Sprite icon;
        public int baseMerchandiseAmount;
    }
}
