using Rendania.Services;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Orders;
using UniRx;
using Xunit;

namespace Rendania.Tests
{
    public class SealTests
    {
        [Fact]
        public void CompletingAKitPartRewardsAndStartsTheNextKitsOrders() // J17
        {
            TestHost.Start();
            var seals = (GameSealService)Serviceable.GameSealService;
            var seal = Serviceable.BuildingsService.Seals.Values.Single();
            var kit = seal.state.kits[0];
            var started = new List<OrderState>();
            Serviceable.GameBlackboardService.OnExternalOrderStarted.Subscribe( started.Add );

            seals.CompletePart( kit, seal.model.kits[0], 1 );

            Assert.Equal( 1, kit.completedIndex );
            Assert.True( kit.orders[1].completed );
            Assert.Equal( 10, Serviceable.StorageService.GetAmount( "Stone" ) );
            Assert.False( seals.IsSealCompleted() );
            Assert.Equal( seal.state.kits[1].orders, started );
            Assert.True( Serviceable.OrdersService.Orders.ContainsKey( started[0].id ) );
        }
    }
}
