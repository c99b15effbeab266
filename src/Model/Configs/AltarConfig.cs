/*
 * Altar settings: a count of effect options, a per-villager price increase and a death reason
 * text.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Altar" )]
    public class AltarConfig : SO
    {
        public int effectsOptions;
        public int priceIncreaseForVillager;
        public LocaText villagerDeathReason;
    }
}
