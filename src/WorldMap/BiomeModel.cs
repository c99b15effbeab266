/*
 * A biome asset made in the editor that holds the settings for a settlement game in it, grouped
 * into nested configs for seasons, looks, reputation, blueprints and trade, plus the map's size
 * and generation and the orders. The two methods list the goods that its resource deposits and its
 * natural resources yield, each good once.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Orders;
using UnityEngine;

namespace Rendania.WorldMap
{
    [CreateAssetMenu( menuName = "Rendania/World/Biome" )]
    public class BiomeModel : SO
    {
        public LocaText displayName;
        public bool canBePicked = true;
        public SeasonsConfig seasons;
        public BiomeGraphicsConfig graphics;
        public bool isTutorial;
        public EffectModel[] earlyEffects;
        public EffectModel[] effects;
        public GoodRef[] initialGoods;
        public BiomeReputationConfig reputation;
        public BiomeBlueprintsConfig blueprints;
        public BiomeTradeConfig trade;
        public GoodModel[] wantedGoods;

        [Header( "Map" )]
        public Vector2Int mapSize;
        public BiomGenerationModel generation;
        public NaturalResourceModel[] naturalResources;
        public ResourceDepositModel[] deposits;
        public LocaText soilGrade;

        [Header( "Orders" )]
        public OrderSlotModel[] orders;
        public int ordersOptions = 2;
        public int timedOrders;
        public float timedOrderTime;

        /// <summary>
        /// The query is deferred, so it reads the deposits array as it stands each time the result
        /// is enumerated; Distinct drops repeats when several deposits share one good.
        /// </summary>
        public IEnumerable<GoodModel> GetDepositsGoods() => deposits.Select( d => d.refGood.good ).Distinct();

        public IEnumerable<GoodModel> GetTreesGoods() => naturalResources.Select( r => r.refGood.good ).Distinct();
    }
}
