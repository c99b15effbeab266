/*
 * Checks orders from the moment they are offered until they are completed or fail. The biome's
 * orders must ask for no more trader assaults than the biome has traders. A regular order starting
 * at 60 seconds is picked in the popup opened with the o key. It stays picked through a save and
 * reload and is completed by assaulting a trader. A second fact shows that the timed orders effect
 * makes only the next offered order failable, and that such an order fails once its time runs out.
 */
using System.Linq;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class OrdersTests
    {
        /// <summary>
        /// The live orders popup, looked up anew on each use so it stays valid after a restart.
        /// </summary>
        static OrdersPopup Popup => Object.FindObjectOfType<OrdersPopup>();

        /// <summary>
        /// Returns the one action slot whose Text contains the given string; Single throws if there
        /// is none or more than one, so a call doubles as an assertion.
        /// </summary>
        static ActionSlot Row( string text ) =>
            Popup.GetComponentsInChildren<ActionSlot>().Single( s => s.transform.Find( "Text" ).GetComponent<TMP_Text>().text.Contains( text ) );

        // J22
        [Fact]
        public void AnOfferedOrderIsPickedInThePopupTrackedThroughAReloadAndCompleted()
        {
            TestHost.Start();
            var biome = Serviceable.Biome;
            // An assaulted trader never returns: the slots' orders together ask for no more assaults than the biome has traders
            Assert.InRange( biome.orders.Sum( slot => Serviceable.Settings.Orders.Where( m => m.tier == slot.tier ).SelectMany( m => m.logicsSets ).Where( s => ( s.difficulty & slot.difficulties ) != 0 )
                                                        .SelectMany( s => s.logics ).OfType<TraderAssaultLogic>().Select( l => l.minAmount ).DefaultIfEmpty().Max() ), 0, biome.trade.traders.Length );
            var order = Serviceable.OrdersService.Orders.Values.Single( o => o.tierModel == "Regular" && o.startTime == 60f );
            // The order must not start at 59 seconds; by 61 seconds it offers two picks and is
            // unseen.
            EngineLoop.Run( 59, 1f );
            Assert.False( order.started );
            EngineLoop.Run( 2, 1f );
            Assert.Equal( 2, order.picks.Count );
            Assert.True( Serviceable.OrdersService.IsAnyOrderUnseen() );

            // Opening the popup with the o key marks every order as seen.
            EngineLoop.Press( "o" );
            EngineLoop.Run( 2 );
            Assert.True( Popup.IsShown() );
            Assert.False( Serviceable.OrdersService.IsAnyOrderUnseen() );
            var options = Popup.GetComponentsInChildren<ActionSlot>().Select( s => s.transform.Find( "Button" ).gameObject ).Where( b => b.activeSelf ).ToList();
            // Active buttons follow the order of picks, so the button at the index of the pick
            // with set index 0 picks that set.
            EngineLoop.Click( options[ order.picks.FindIndex( p => p.setIndex == 0 ) ] );
            Assert.True( order.picked );
            Assert.NotNull( Row( "0</color>/1" ) );

            // Saves and restarts from the data folder; the order is looked up again by id because
            // the old object belongs to the previous game.
            Serviceable.StateService.SaveState();
            TestHost.Start( TestHost.DataFolder );
            order = Serviceable.OrdersService.Orders[ order.id ];
            Assert.True( order.picked );
            var stone = Serviceable.StorageService.GetAmount( "Stone" );
            var trade = (TradeService)Serviceable.TradeService;
            // Assaulting the current trader must complete the order, and stone must rise by the
            // stolen amount plus 10 more.
            var stolen = trade.AssaultTrader( trade.GetCurrentMainVisit() ).goods.Where( g => g.name == "Stone" ).Sum( g => g.amount );
            Assert.True( order.completed );
            Assert.Equal( stone + stolen + 10, Serviceable.StorageService.GetAmount( "Stone" ) );
            Assert.Equal( 1, Serviceable.OrdersService.CountSuccessfullyCompletedOrders() );

            // The second slot's order is met by assaulting the biome's other trader
            var second = Serviceable.OrdersService.Orders.Values.Single( o => !o.started && o.tierModel == "Regular" );
            // Waits for the second regular order to start while a trader is visiting, so a trader
            // is there to assault.
            Assert.True( EngineLoop.RunUntil( () => second.started && trade.GetCurrentMainVisit() != null, 700, 1f ) );
            EngineLoop.Press( "o" );
            EngineLoop.Run( 2 );
            EngineLoop.Click( Popup.GetComponentsInChildren<ActionSlot>().Select( s => s.transform.Find( "Button" ).gameObject ).First( b => b.activeSelf ) );
            Assert.True( second.picked );
            trade.AssaultTrader( trade.GetCurrentMainVisit() );
            Assert.True( second.completed );
            Assert.Equal( 2, Serviceable.OrdersService.CountSuccessfullyCompletedOrders() );
            // No errors were logged during the whole run.
            Assert.Empty( EngineLoop.Errors );
        }

        // J22, J18: the timed orders effect makes the next order offered timed; one not met in its time fails
        [Fact]
        public void TheTimedOrdersEffectTimesTheNextOrderOfferedAndItFailsWhenItsTimeRunsOut()
        {
            TestHost.Start();
            var orders = Serviceable.OrdersService;
            var effect = Serviceable.Settings.GetEffect( "TimedOrders" );
            // Applying and then removing the effect before the 60-second order starts must leave
            // that order not failable.
            effect.Apply();
            effect.Remove();
            EngineLoop.Run( 61, 1f );
            Assert.False( orders.Orders.Values.Single( o => o.started && o.tierModel == "Regular" ).shouldBeFailable );

            effect.Apply();
            EngineLoop.Run( 540, 1f );
            // With the effect kept on, exactly one order is failable after 540 more seconds.
            var timed = orders.Orders.Values.Single( o => o.shouldBeFailable );
            orders.Pick( timed, timed.picks[ 0 ] );
            // Picked and left unmet, the timed order is still open after 299 seconds and has
            // failed by 301 seconds.
            EngineLoop.Run( 299, 1f );
            Assert.False( timed.completed );
            EngineLoop.Run( 2, 1f );
            Assert.True( timed.isFailed );
            Assert.Equal( 0, orders.CountSuccessfullyCompletedOrders() );
            Assert.Empty( EngineLoop.Errors );
        }
    }
}
