using Rendania.Model.State;

namespace Rendania.Services
{
    public interface ITradeRoutesService : IService
    {
        bool IsTradeRoutesContentFitting();
        int CountActiveRoutes();
        int CountRoutesToCollect();
        int CountMaxRoutesToStart();
        bool ReachedMaxOffers( TradeTownState state );
        void ExtendOfferExtra( TradeTownState state );
    }
}
