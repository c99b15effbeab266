/*
 * Contract for game statistics. It has report calls for payments, produced goods, game end,
 * trades, deaths, glades and trade routes. It also has read calls over them: produced amounts and
 * cycles, water used, discovered glades overall or from a minimum danger level, and deposit
 * charges and removals. GladesService reports each revealed glade through GladeDiscovered.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Effects.Payment;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IStatsService : IService
    {
        void PaymentAdded( PaymentEffectModel model );
        void GoodProduced( Good good );
        int GetProducedAmount( string goodName );
        int GetProducedCycles( string goodName );
        void GameFinished( bool hasWon );
        void TradeCompleted( float value, bool goodsSold );
        void VillagerDied( Villager villager );
        void GladeDiscovered( Buildings.DangerLevel level );
        void TradeRouteStarted();
        void TradeRouteCollected( RouteState state );
        int GetWaterUsed( WaterModel water );
        int CountDiscoveredGlades();
        int CountDiscoveredGlades( DangerLevel minLevel );
        int GetDepositsChargeUsedAmount();
        int GetDepositsRemovedAmount();
    }
}
