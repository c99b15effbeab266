namespace Rendania.Services
{
    public interface IOrdersService : IService
    {
        int CountSuccessfullyCompletedOrders();
    }
}
