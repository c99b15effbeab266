/*
 * Asset describing a trader: its name and look, the goods and effects it offers, and what an
 * assault on it steals, kills and triggers.
 */
using UnityEngine;

namespace Rendania.Model.Trade
{
    [CreateAssetMenu( menuName = "Rendania/Trade/Trader" )]
    public class TraderModel : SO
    {
        public LocaText displayName;
        public LabelModel label;
        public LocaText description;
        public Sprite icon;
        public int baseMerchandiseAmount;
        public GoodRef[] merchandise;
        public EffectModel[] effects;
        public float percentageOfStolenGoods;
        public float percentageOfStolenEffects;
        public Vector2Int villagersKilledInAssault;
        public EffectModel[] assaultEffects;
    }
}
