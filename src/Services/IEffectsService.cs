using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Characters.Carts;
using Rendania.Controller.Generator;
using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IEffectsService : IService
    {
        int GetResolveFor( ResolveEffectModel model );
        bool AreTradeRoutesBlocked();
        bool IsPauseBlocked();
        void BlockPause( string owner );
        void RemovePauseBlock( string owner );
        bool IsSeasonChangeBlocked();
        float GetSeasonLenght( Season season, float baseTime );
        void GrantExtraGlade( string source );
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
        float GetBuildingProductionTime( Building building, RecipeModel recipe, float rawTime );
        Good GetProduction( Building building, Good baseProduction, RecipeModel recipe, bool isExtra = false );
        int GetBuildingStorageCapacity( string building );
        int GetHouseCapacity( House house );
        float GetRelicWorkingTime( float baseTime, Relic relic );
        float GetCystBurningTime( float baseTime );
        int GetHungerMultiplier();
        float GetChanceForNoConsumption( string needCategory );
        float GetChanceForExtraConsumption( Villager villager, string needCategory );
        float GetReputationTreshold( RaceModel race );
        UniRx.ReactiveProperty<BiomGenerationModel> MapGenerationOverride { get; }
        UniRx.ReactiveProperty<UnityEngine.TextAsset> InitialGladeReplacement { get; }
    }
}
