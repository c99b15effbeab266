/*
 * Checks the seal's kits and their orders. At start only the first kit's orders exist and are
 * started, and the orders popup lists two action slots. After a save and reload, completing part
 * of the first kit counts as one completed order. Completing a part also stores its reward and
 * starts the next kit's orders, which the blackboard reports as external order starts.
 */
using Rendania.Services;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Orders;
using UniRx;
using Rendania.View.HUD;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class SealTests
    {
        [Fact]
        public void TheFirstKitsOrdersStartWithTheGameAndStayTheOrdersThatTheSealCompletes() // J17
        {
            TestHost.Start();
            var seal = Serviceable.BuildingsService.Seals.Values.Single();
            var first = seal.state.kits[ 0 ].orders;
            Assert.All( first, o => Assert.True( Serviceable.OrdersService.Orders[ o.id ].started ) );
            // The second kit's orders are not registered with the orders service yet.
            Assert.False( Serviceable.OrdersService.Orders.ContainsKey( seal.state.kits[ 1 ].orders[ 0 ].id ) );
            // The seal's stored position must match the world position of the field the seal
            // service reports.
            Assert.Equal( seal.state.position, ( (GameSealService)Serviceable.GameSealService ).GetSealField().ToWorld() );
            EngineLoop.Step();
            EngineLoop.Click( Object.FindObjectOfType<OrdersPopupButton>().gameObject );
            Assert.Equal( 2, Object.FindObjectOfType<OrdersPopup>().GetComponentsInChildren<ActionSlot>().Length );

            Serviceable.StateService.SaveState();
            TestHost.Start( TestHost.DataFolder );
            seal = Serviceable.BuildingsService.Seals.Values.Single();
            ( (GameSealService)Serviceable.GameSealService ).CompletePart( seal.state.kits[ 0 ], seal.model.kits[ 0 ], 0 );
            Assert.Equal( 1, Serviceable.OrdersService.CountCompletedOrders() );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void CompletingAKitPartRewardsAndStartsTheNextKitsOrders() // J17
        {
            TestHost.Start();
            var seals = (GameSealService)Serviceable.GameSealService;
            var seal = Serviceable.BuildingsService.Seals.Values.Single();
            var kit = seal.state.kits[0];
            var started = new List<OrderState>();
            // The subscription is made before the part is completed, so every order start it
            // triggers is recorded in sequence.
            Serviceable.GameBlackboardService.OnExternalOrderStarted.Subscribe( started.Add );

            seals.CompletePart( kit, seal.model.kits[0], 1 );

            Assert.Equal( 1, kit.completedIndex );
            Assert.True( kit.orders[1].completed );
            // The part's reward is expected to leave 10 stone in storage.
            Assert.Equal( 10, Serviceable.StorageService.GetAmount( "Stone" ) );
            Assert.False( seals.IsSealCompleted() );
            // The started orders must be exactly the second kit's orders, in their order, and they
            // must now be registered.
            Assert.Equal( seal.state.kits[1].orders, started );
            Assert.True( Serviceable.OrdersService.Orders.ContainsKey( started[0].id ) );
        }
    }
}
