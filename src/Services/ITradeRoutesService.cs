/*
 * Contract for trade routes with towns. Subjects announce collected routes, accepted offers,
 * extended offers and standing level-ups. Most operations pair a check with the call that acts:
 * CanAccept with AcceptOffer, CanCollect with Collect, and CanExtendOffer with ExtendOffer. The
 * GetFull queries give an offer's good, price, fuel and travel time.
 */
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
        bool CanAccept( TownOfferState state );
        void AcceptOffer( TownOfferState state );
        bool CanCollect( RouteState route );
        void Collect( RouteState state );
        bool CanExtendOffer( TradeTownState state );
        void ExtendOffer( TradeTownState state );
        Good GetOfferExtendingPrice( TradeTownState state );
        string GetStandingLabelFor( TradeTownState state );
        Good GetFullGood( TownOfferState state );
        Good GetFullPrice( TownOfferState state );
        Good GetFullFuel( TownOfferState state );
        float GetFullTravelTime( TownOfferState state );
    }
}
