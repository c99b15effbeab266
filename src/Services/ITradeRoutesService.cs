namespace Rendania.Services
{
    public interface ITradeRoutesService : IService
    {
        bool IsTradeRoutesContentFitting();
        int CountActiveRoutes();
    }
}
