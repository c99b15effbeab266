using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    public interface ITradeRoutesService : IService
    {
        Subject<RouteState> OnRouteCollected { get; }
        Subject<TownOfferState> OnOfferAccepted { get; }
        Subject<TradeTownState> OnOfferExtended { get; }
        Subject<TradeTownState> OnStandingLeveledUp { get; }

        bool IsTradeRoutesContentFitting();
        int CountActiveRoutes();
        int CountRoutesToCollect();
        int CountMaxRoutesToStart();
        bool ReachedMaxOffers( TradeTownState state );
        void ExtendOfferExtra( TradeTownState state );
    }
}
