using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.Effects.Payment;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IStatsService : IService
    {
        void PaymentAdded( PaymentEffectModel model );
        void VillagerDied( Villager villager );
        void TradeRouteStarted();
        void TradeRouteCollected( RouteState state );
        int GetProducedAmount( string goodName );
        int GetProducedCycles( string goodName );
        int CountDiscoveredGlades();
        int CountDiscoveredGlades( DangerLevel minLevel );
        int GetDepositsChargeUsedAmount();
    }
}
