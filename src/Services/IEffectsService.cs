/*
 * Contract for what effects change in the game. Most members are queries that take a model, an
 * object or a base value and return the value to use, such as speeds, capacities, rates and
 * rewards. Others grant or block something and are declared in pairs, keyed by an owner string or
 * by a name, so one call places and the other lifts. Reactive properties and a subject expose
 * state that callers can observe.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Characters.Carts;
using Rendania.Controller.Generator;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Trade;
using UniRx;

namespace Rendania.Services
{
    public interface IEffectsService : IService
    {
        int GetResolveFor( ResolveEffectModel model );
        IEnumerable<EffectModel> GetAllConditions();
        float GetBurningTime( GoodModel good );
        bool AreTradeRoutesBlocked();
        bool IsPauseBlocked();
        bool IsAltarActive();
        bool IsTradeBlocked();
        bool AreTraderAttackPenaltiesBlocked();
        int GetTradeRoutesAmount();
        float GetTradeRoutesSpeed();
        /// <summary>
        /// Both take a base Good and return a Good, so callers pass the unmodified reward or fuel
        /// and use the result in its place.
        /// </summary>
        Good GetTradeRoutesRewards( Good baseReward );
        Good GetTradeRoutesFuel( Good baseFuel );
        float GetTraderIntervalRate();
        int GetTraderMerchsAmount( TraderModel trader );
        bool AreOrdersBlocked();
        /// <summary>
        /// Both take the base count and return the count to use.
        /// </summary>
        int GetOrdersOptionsAmount( int baseAmount );
        int GetTimedOrdersAmount( int baseAmount );
        /// <summary>
        /// A pause block is placed and lifted by an owner string; pass the same string to both
        /// calls.
        /// </summary>
        void BlockPause( string owner );
        void RemovePauseBlock( string owner );
        bool IsSeasonChangeBlocked();
        float GetSeasonLenght( Season season, float baseTime );
        /// <summary>
        /// GrantExtraGlade takes a source string, and GetExtraGlades returns the levels as a
        /// GladeLevel array.
        /// </summary>
        void GrantExtraGlade( string source );
        GladeLevel[] GetExtraGlades();
        float GetVillagerBreakTime( Villager villager );
        float GetReputationFromSource( ReputationChangeSource source, float baseAmount );
        void GrantVillagerPerk( string perk );
        void RemoveVillagerPerk( string perk );
        void GrantWildcardPick( int amount );
        void BlockVillagerDeathEffect( string owner );
        void RemoveVillagerDeathEffectBlock( string owner );
        int GetVillagerCapacity( Villager villager );
        int GetCartCapacity( Cart cart );
        float GetActorSpeed( Actor actor, bool onRoad, float roadFactor );
        float GetConstructionRate();
        float GetConstructionCostRate();
        float GetBuildingRefundRate( float baseRate );
        float GetBuildingProductionTime( Building building, RecipeModel recipe, float rawTime );
        float GetProfessionBonusSpeed( string profession );
        /// <summary>
        /// isExtra defaults to false, so a plain call asks for ordinary production.
        /// </summary>
        Good GetProduction( Building building, Good baseProduction, RecipeModel recipe, bool isExtra = false );
        int GetBuildingStorageCapacity( string building );
        int GetHouseCapacity( House house );
        float GetRelicWorkingTime( float baseTime, Relic relic );
        float GetRelicExtraRewardsChance( Relic relic );
        float GetCystBurningTime( float baseTime );
        int GetHungerMultiplier();
        float GetChanceForNoConsumption( string needCategory );
        float GetChanceForExtraConsumption( Villager villager, string needCategory );
        float GetReputationTreshold( RaceModel race );
        bool IsMovingBuildingsBlocked();
        bool IsMovingAllBuildingsEnabled();
        /// <summary>
        /// The TextAsset sits in a ReactiveProperty, so subscribers are notified when it is set to
        /// a new value.
        /// </summary>
        UniRx.ReactiveProperty<UnityEngine.TextAsset> InitialGladeReplacement { get; }
        /// <summary>
        /// From here on, the Grant calls add amounts: rates as float and capacities or counts as
        /// int. They are keyed by good, building or profession, or apply globally.
        /// </summary>
        void AddBonusReputationFromSourceRate( ReputationChangeSource source, float amount );
        void GrantRawGoodProduction( string goodName, int amount );
        void GrantBuildingProductionRate( string building, float amount );
        void GrantBuildingStorageCapacity( string building, int amount );
        void GrantBuildingsStorageGlobalCapacity( int amount );
        void GrantConstructionCostRate( float amount );
        void GrantProfessionCapacity( string profession, int amount );
        void GrantProfessionSpeed( string profession, float amount );
        /// <summary>
        /// Relic bonuses have two overloads each, one narrowed by a dangerousOnly flag and one by a
        /// relic label.
        /// </summary>
        void GrantRelicsExtraRewardsChance( float amount, bool dangerousOnly );
        void GrantRelicsExtraRewardsChance( float amount, LabelModel relicLabel );
        void GrantRelicsWorkingRate( float amount, bool dangerousOnly );
        void GrantRelicsWorkingRate( float amount, LabelModel label );
        void GrantTradeRoutesSpeed( float amount );
        /// <summary>
        /// Building perks are granted and removed by building name and perk name, while GetPerksFor
        /// reads them by building model.
        /// </summary>
        void GrantBuildingPerk( string building, string perk );
        void RemoveBuildingPerk( string building, string perk );
        List<string> GetPerksFor( BuildingModel building );
        /// <summary>
        /// Each Grant/Remove or Block/Remove pair from here takes an owner string. The current
        /// state is read through the matching Is query or reactive property, such as GladeInfo or
        /// IsFavoringBlocked.
        /// </summary>
        void GrantGladeInfo( string owner );
        void RemoveGladeInfo( string owner );
        void BlockDangerousGladesInfo( string owner );
        void RemoveDangerousGladeInfoBlock( string owner );
        void BlockHearthSacrifice( string owner );
        void RemoveHearthSacrificeBlock( string owner );
        void BlockFavoring( string owner );
        void RemoveFavoringBlock( string owner );
        bool IsFavoringBlocked();
        void BlockConsumptionControl( string owner );
        void RemoveConsumptionControlBlock( string owner );
        bool IsConsumptionControlBlocked();
        bool IsReputationFromResolveBlocked();
        ReactiveProperty<bool> GladeInfo { get; }
        ReactiveProperty<bool> DangerousGladeInfo { get; }
        ReactiveProperty<bool> IsHearthSacrificeBlocked { get; }
        ReactiveProperty<BiomGenerationModel> MapGenerationOverride { get; }
        Subject<Unit> OnSacrificeStacksChanged { get; }
        /// <summary>
        /// The stack limit is read per sacrifice recipe, and OnSacrificeStacksChanged is the stream
        /// to watch when stacks change.
        /// </summary>
        int GetMaxStacksFor( HearthSacrificeRecipe recipe );
        float GetHearthSacraficeRate();
        float GetCorruptionPerCyst();
        int GetHearthMaxHP();
        float GetResolveNegativeChangePerSec( float baseValue );
        float GetResolveToReputationRatio( float baseValue );
        float GetReputationTresholdIncreasePerReputation( RaceModel race );
        bool IsLeavingBlocked();
        float GetLeavingRate();
    }
}
