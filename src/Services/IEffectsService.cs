using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IEffectsService : IService
    {
        int GetResolveFor( ResolveEffectModel model );
        bool AreTradeRoutesBlocked();
        bool IsPauseBlocked();
        bool IsAltarActive();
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
