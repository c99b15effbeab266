/*
 * Drives the trade routes popup and a trader's visit through the UI and the services. Button finds
 * a popup action by the start of its button label, and fails unless exactly one label matches. The
 * first test unlocks trade routes with two meta rewards and builds a trading post. It then opens
 * the popup with g and takes an offer from refused to accepted to collected, and finally buys a
 * second offer with amber. The second test assaults traders and checks the stolen goods, the lost
 * villager, the pause block and who comes to trade next.
 */
using Rendania.Services;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI.Trade;
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rendania.Tests
{
    public class TradeTests
    {
        static GameObject Button( string label ) =>
            Object.FindObjectOfType<TradeRoutesPopup>().GetComponentsInChildren<ActionSlot>()
                  .Select( s => s.transform.Find( "Button" ) ).Single( b => b.GetComponentInChildren<TMP_Text>().text.StartsWith( label ) ).gameObject;

        [Fact]
        public void ThePopupAcceptsAnOfferCollectsItsRouteAndSellsAnOfferMoreOnlyForItsAmber() // J12
        {
            TestHost.Start();
            Serviceable.Settings.GetMetaReward( "TradeRoutesLimit" ).Consume();
            Serviceable.Settings.GetMetaReward( "TradeRoutesUnlock" ).Consume();
            var storage = Serviceable.StorageService;
            var town = Serviceable.StateService.Trade.tradeTowns.Single();
            var offer = town.offers.Single();
            var fuel = Serviceable.TradeRoutesService.GetFullFuel( offer );
            Assert.DoesNotContain( Serviceable.Settings.GetBiome( town.biome ).wantedGoods, g => g.Name == fuel.name );
            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "TradingPost" ), new Vector2Int( 2, 2 ) );
            EngineLoop.Run( 2 );
            EngineLoop.Press( "g" );
            EngineLoop.Run( 2 );

            // Buying another offer is not available at first, and the click below leaves the
            // offers unchanged.
            Assert.False( Button( "Buy an offer more" ).GetComponent<Button>().interactable );
            EngineLoop.Click( Button( "Buy an offer more" ) );
            Assert.Single( town.offers );
            Assert.False( Button( "Accept" ).GetComponent<Button>().interactable );
            // The offer's goods are stored, then fuel is removed down to one less than the route
            // needs: removing (stock - fuel + 1) leaves fuel - 1. For example, with 30 wood and a
            // fuel of 5, 26 are removed and 4 remain.
            storage.Store( offer.good, StorageOperationType.Production );
            storage.Remove( new Good( fuel.name, storage.GetAmount( fuel.name ) - fuel.amount + 1 ), StorageOperationType.Consumption );
            EngineLoop.Run( 2, 1f );
            Assert.False( Button( "Accept" ).GetComponent<Button>().interactable );
            EngineLoop.Click( Button( "Accept" ) );
            Assert.Empty( Serviceable.StateService.Trade.routes );
            // Adding the fuel once more brings the stock to 2 * fuel - 1, which is enough to
            // accept for any fuel of at least 1.
            storage.Store( fuel, StorageOperationType.Production );
            EngineLoop.Run( 2, 1f );
            var goods = storage.GetAmount( offer.good.name );
            var wood = storage.GetAmount( fuel.name );
            EngineLoop.Click( Button( "Accept" ) );
            Assert.Equal( goods - offer.good.amount, storage.GetAmount( offer.good.name ) );
            Assert.Equal( wood - fuel.amount, storage.GetAmount( fuel.name ) );

            // 35 seconds after accepting, the route cannot be collected yet; after 6 more it can,
            // and the badge counts 1 route to collect.
            EngineLoop.Run( 35, 1f );
            Assert.False( Button( "Collect" ).GetComponent<Button>().interactable );
            EngineLoop.Run( 6, 1f );
            Assert.Equal( "1", Object.FindObjectOfType<TradeRoutesPopupButton>().transform.Find( "Badge/toCollectCounter" ).GetComponent<TMP_Text>().text );
            EngineLoop.Click( Button( "Collect" ) );
            Assert.Empty( Serviceable.StateService.Trade.routes );
            // Collecting pays 20 amber and raises the town's standing to level 1.
            Assert.Equal( 20, storage.GetAmount( "Amber" ) );
            Assert.Equal( 1, town.standingLevel );

            EngineLoop.Click( Button( "Buy an offer more" ) );
            // The extra offer costs 5 of the 20 amber and adds an offer for a different good.
            Assert.Equal( 15, storage.GetAmount( "Amber" ) );
            Assert.Equal( 2, town.offers.Count );
            Assert.NotEqual( town.offers[ 0 ].good.name, town.offers[ 1 ].good.name );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void AnAssaultedTraderLosesGoodsAndNeverReturns() // J13
        {
            TestHost.Start();
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            // After 32 seconds with one villager, a main visit is under way.
            EngineLoop.Run( 32, 1f );
            var trade = (TradeService)Serviceable.TradeService;
            var visit = trade.GetCurrentMainVisit();
            var name = Serviceable.Settings.GetTrader( visit.trader ).displayName.Text;
            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "TradingPost" ), new Vector2Int( 2, 2 ) );
            EngineLoop.Step();
            // The trader panel shows the trader's name and one good slot for each good of the
            // visit.
            EngineLoop.Click( Object.FindObjectOfType<TraderPanelPopupButton>().gameObject );
            Assert.Contains( name, string.Join( " ", TraderPanel.Instance.GetComponentsInChildren<TMP_Text>().Select( t => t.text ) ) );
            Assert.Equal( visit.goods.Length, TraderPanel.Instance.GetComponentsInChildren<GoodSlot>().Length );

            var result = trade.AssaultTrader( visit );

            // The assault yields a single good, and the storage now holds 5 of it.
            var stolen = result.goods.Single();
            Assert.Equal( 5, Serviceable.StorageService.GetAmount( stolen.name ) );
            // The one spawned villager is gone after the assault.
            Assert.Equal( 0, Serviceable.VillagersService.VillagerCount );
            Assert.True( Serviceable.EffectsService.IsPauseBlocked() );
            Assert.Null( trade.GetCurrentMainVisit() );
            EngineLoop.Run( 40, 1f );
            // After 40 seconds a visit comes again, but from a different trader.
            Assert.NotEqual( visit.trader, trade.GetCurrentMainVisit().trader );
            // Once that trader is assaulted too, no trader comes within the next 100 seconds.
            trade.AssaultTrader( trade.GetCurrentMainVisit() );
            EngineLoop.Run( 100, 1f );
            Assert.Null( trade.GetCurrentMainVisit() );
        }
    }
}
