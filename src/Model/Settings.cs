/*
 * Holds the game's configs as public fields and its model lists as arrays, most of them private.
 * Name lookups go through Lookup, which builds one dictionary per array at first use and caches it
 * by array reference; Active, Get and Contains all read from it. Models implementing IModel with
 * IsActive false are left out, so Get throws for them, Contains says false and the list accessors
 * skip them. Names within one array must be unique, because building the dictionary throws on a
 * duplicate.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.Configs;
using Rendania.Model.Goals;
using Rendania.Model.Meta;
using Rendania.Model.Sound;
using Rendania.Model.Trade;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// The game's data: models and configs, loaded from Resources/Settings
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Settings" )]
    public class Settings : SO
    {
        /// <summary>
        /// Configs set in the asset; they are handed out as they are, with no lookup or filtering.
        /// </summary>
        public ChallengeConfig challengeConfig;
        public CreditsConfig creditsConfig;
        public SoundsConfig sounds;
        public TooltipsConfig tooltipsConfig;
        public WikiTopic[] wikiTopics;
        public CapitalStructureModel[] capitalStructures;
        /// <summary>
        /// Field initializers set the value for a newly created asset; a saved asset keeps whatever
        /// it stores.
        /// </summary>
        public float autoSaveInterval = 300f;
        public LocaConfig locaConfig;
        public PlatformsConfig platformsConfig;
        public PluginsConfig pluginsConfig;
        public OrdersConfig ordersConfig;
        public HubTier[] hubsTiers;
        public CapitalUpgradeModel[] capitalUpgrades;
        public TwitchConfig twitchConfig;
        public PerksConfig perksConfig;
        public SeasonsConfig seasonsConfig;
        public BlightConfig blightConfig;
        public RainpunkConfig rainpunkConfig;
        public LogisticConfig logisticConfig;
        public StorageOperationsConfig storageOperationsConfig;
        public ResolveConfig resolveConfig;
        public NewcomersConfig newcomersConfig;
        public MonitorsConfig monitorsConfig;
        /// <summary>
        /// Public for direct use, yet GetMetaCurrency also reads it through the active-model
        /// lookup.
        /// </summary>
        public MetaCurrencyModel[] metaCurrencies;
        public AltarConfig altarConfig;
        public WorldConfig worldConfig;
        public TradeRoutesConfig tradeRoutesConfig;
        public GoodModel tradeCurrency;
        public WorldSealModel[] worldSeals;
        public AltarEffectModel[] altarEffects;

        /// <summary>
        /// The time between a villager's breaks, before the effects change it.
        /// </summary>
        public float NeedsConsumptionTime = 120f;

        public Prefabs prefabs;
        /// <summary>
        /// Plain colours set in the asset and read directly; nothing here chooses between them.
        /// </summary>
        public Color RewardColorCommonPositive;
        public Color RewardColorCommonNegative;
        public Color RewardColorRawGood;
        public Color RewardColorGoodPerMin;
        public Color RewardColorPauseBlock;
        public Color RewardColorVillagerSpeed;
        public Color RewardColorVillagersDeath;
        public Color RewardColorWorkplacePerk;
        public Color RewardColorRecipe;
        public Color RewardColorBuildings;
        public Color RewardColorCloning;
        public Color RewardColorDepositsCharges;
        public Color RewardColorExplosion;
        public Color RewardColorFuelRate;
        public Color RewardColorGladeInfo;
        public Color RewardColorNegativeResolveEffect;
        public Color RewardColorPositiveReputation;
        public Color RewardColorPositiveResolveEffect;
        public Color RewardColorProductionSpeed;
        public Color RewardColorProfessionCapacity;
        public Color RewardColorRawProduction;

        /// <summary>
        /// Outside code reaches these arrays only through the accessors below, which apply the
        /// active filter.
        /// </summary>
        [SerializeField] GoodModel[] goods;
        [SerializeField] RaceModel[] races;
        [SerializeField] NeedModel[] needs;
        [SerializeField] BuildingModel[] buildings;
        [SerializeField] WaterModel[] waters;
        [SerializeField] EffectModel[] effects;
        [SerializeField] TraderModel[] traders;
        [SerializeField] MetaRewardModel[] metaRewards;
        [SerializeField] OrderModel[] orders;
        [SerializeField] GoalModel[] goals;
        /// <summary>
        /// Public, so reading biomes directly skips the inactive-model filter that Biomes applies.
        /// </summary>
        public BiomeModel[] biomes;
        [SerializeField] DifficultyModel[] difficulties;
        [SerializeField] GoodCategoryModel[] goodsCategories;
        [SerializeField] ProfessionModel[] professions;
        /// <summary>
        /// Returned as stored, without the lookup, so DefaultProfession does not check IsActive.
        /// </summary>
        [SerializeField] ProfessionModel defaultProfession;
        [SerializeField] VillagerPerkModel[] villagerPerks;
        [SerializeField] BuildingPerkModel[] buildingPerks;
        [SerializeField] CartModel[] carts;
        [SerializeField] ResolveEffectModel[] resolveEffects;
        [SerializeField] RecipeModel[] recipes;
        [SerializeField] FactionModel[] factions;

        /// <summary>
        /// Name lookups over the active models of each list, made at first use
        /// </summary>
        readonly Dictionary<SO[], Dictionary<string, SO>> lookups = new Dictionary<SO[], Dictionary<string, SO>>();

        /// <summary>
        /// The settings as the editor keeps them; a running build has the one asset of Resources.
        /// </summary>
        public static Settings LoadEditorSettings( bool reload ) => Resources.Load<Settings>( "Settings" );

        /// <summary>
        /// Each accessor is lazy: the filter runs again on every enumeration, against the cached
        /// lookup.
        /// </summary>
        public IEnumerable<GoodModel> Goods => Active( goods );
        public IEnumerable<RaceModel> Races => Active( races );
        public IEnumerable<NeedModel> Needs => Active( needs );
        public IEnumerable<WaterModel> Waters => Active( waters );
        public IEnumerable<BuildingModel> Buildings => Active( buildings );
        public IEnumerable<MetaRewardModel> MetaRewards => Active( metaRewards );
        public IEnumerable<OrderModel> Orders => Active( orders );
        public IEnumerable<GoalModel> Goals => Active( goals );
        public IEnumerable<BiomeModel> Biomes => Active( biomes );
        public IEnumerable<DifficultyModel> Difficulties => Active( difficulties );
        public IEnumerable<GoodCategoryModel> GoodsCategories => Active( goodsCategories );
        public ProfessionModel DefaultProfession => defaultProfession;

        /// <summary>
        /// Get uses the dictionary indexer, so an unknown or inactive name throws
        /// KeyNotFoundException and a null name throws ArgumentNullException.
        /// </summary>
        public GoodModel GetGood( string name ) => Get( goods, name );
        public GoodModel GetGood( Good good ) => GetGood( good.name );
        /// <summary>
        /// Contains tests for null before the lookup, so a null name gives false instead of
        /// throwing.
        /// </summary>
        public bool ContainsGood( string name ) => Contains( goods, name );
        public RaceModel GetRace( string name ) => Get( races, name );
        public BuildingModel GetBuilding( string name ) => Get( buildings, name );
        /// <summary>
        /// The cast throws InvalidCastException when the named building is not a RelicModel.
        /// </summary>
        public RelicModel GetRelic( string name ) => (RelicModel)GetBuilding( name );
        public bool ContainsBuilding( string name ) => Contains( buildings, name );
        public EffectModel GetEffect( string name ) => Get( effects, name );
        public bool ContainsEffect( string name ) => Contains( effects, name );
        public bool ContainsTrader( string name ) => Contains( traders, name );
        public MetaRewardModel GetMetaReward( string name ) => Get( metaRewards, name );
        public OrderModel GetOrder( string name ) => Get( orders, name );
        public GoalModel GetGoal( string name ) => Get( goals, name );
        public BiomeModel GetBiome( string name ) => Get( biomes, name );
        public DifficultyModel GetDifficulty( string name ) => Get( difficulties, name );
        public ProfessionModel GetProfessionModel( string name ) => Get( professions, name );
        public TraderModel GetTrader( string name ) => Get( traders, name );
        public FactionModel GetFaction( string name ) => Get( factions, name );
        public VillagerPerkModel GetVillagerPerk( string name ) => Get( villagerPerks, name );
        public BuildingPerkModel GetBuildingPerk( string name ) => Get( buildingPerks, name );
        public CartModel GetCart( string name ) => Get( carts, name );
        public ResolveEffectModel GetResolveEffect( string name ) => Get( resolveEffects, name );
        /// <summary>
        /// The cast to T throws InvalidCastException when the named recipe is not a T.
        /// </summary>
        public T GetRecipe<T>( string name ) where T : RecipeModel => (T)Get( recipes, name );
        public WorkshopRecipeModel GetWorkshopRecipe( string name ) => GetRecipe<WorkshopRecipeModel>( name );
        public BlightPostRecipeModel GetBlightPostRecipe( string name ) => GetRecipe<BlightPostRecipeModel>( name );
        public MetaCurrencyModel GetMetaCurrency( string name ) => Get( metaCurrencies, name );

        /// <summary>
        /// Keeps array order and tests each model by name against the lookup, so a model is listed
        /// only if its name maps to an active entry.
        /// </summary>
        IEnumerable<T> Active<T>( T[] models ) where T : SO => models.Where( m => Lookup( models ).ContainsKey( m.Name ) );

        T Get<T>( T[] models, string name ) where T : SO => (T)Lookup( models )[name];

        bool Contains<T>( T[] models, string name ) where T : SO => name != null && Lookup( models ).ContainsKey( name );

        /// <summary>
        /// The cache is keyed by the array reference, not by its contents. Once a lookup is built,
        /// later changes to an array's elements or to a model's IsActive are not seen, while
        /// assigning a new array to a field builds a fresh lookup for it. For example, goods
        /// holding Wood and Stone, with Stone inactive, caches {Wood}, and GetGood("Stone") then
        /// throws.
        /// </summary>
        Dictionary<string, SO> Lookup( SO[] models )
        {
            // A model that does not implement IModel always counts as active; ToDictionary keys by
            // Name and throws ArgumentException on a repeated name.
            if ( !lookups.TryGetValue( models, out var lookup ) )
                lookups[models] = lookup = models.Where( m => m is not IModel model || model.IsActive ).ToDictionary( m => m.Name );

            return lookup;
        }
    }
}
