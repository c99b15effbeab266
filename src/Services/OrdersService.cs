using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Orders;

namespace Rendania.Services
{
    public interface IOrdersService : IService
    {
        Dictionary<int, OrderState> Orders { get; }

        int CountSuccessfullyCompletedOrders();
    }

    // The orders of the game in progress, by id
    public class OrdersService : GameService, IOrdersService
    {
        public Dictionary<int, OrderState> Orders { get; } = new Dictionary<int, OrderState>();

        public int CountSuccessfullyCompletedOrders() => Orders.Values.Count( o => o.completed && !o.isFailed );
    }
}
