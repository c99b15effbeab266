using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Trade;

namespace Rendania.Services
{
    public interface IEffectsService : IService
    {
        int GetResolveFor( ResolveEffectModel model );
        bool AreTradeRoutesBlocked();
        bool IsPauseBlocked();
        bool IsAltarActive();
        bool IsTradeBlocked();
        bool AreTraderAttackPenaltiesBlocked();
        int GetTradeRoutesAmount();
        float GetTradeRoutesSpeed();
        Good GetTradeRoutesRewards( Good baseReward );
        Good GetTradeRoutesFuel( Good baseFuel );
        float GetTraderIntervalRate();
        int GetTraderMerchsAmount( TraderModel trader );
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
    }
}
