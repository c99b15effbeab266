namespace Rendania.Services
{
    public interface ITradeService : IService
    {
        bool IsTradingBlocked();
    }
}
