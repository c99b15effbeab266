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
        [Fact]
        public void AnAcceptedOfferTravelsAndIsCollectedForItsPrice() // J12
        {
            TestHost.Start();
            Serviceable.Settings.GetMetaReward( "TradeRoutesLimit" ).Consume();
            Serviceable.Settings.GetMetaReward( "TradeRoutesUnlock" ).Consume();
            var routes = (TradeRoutesService)Serviceable.TradeRoutesService;
            var storage = Serviceable.StorageService;
            var town = Serviceable.StateService.Trade.tradeTowns.Single();
            var offer = town.offers.Single();
            Assert.Equal( new Good( "Stone", 10 ), offer.good );
            Assert.False( routes.CanAccept( offer ) );

            storage.Store( new Good( "Stone", 10 ), StorageOperationType.Production );
            routes.AcceptOffer( offer );
            Assert.Equal( 0, storage.GetAmount( "Stone" ) );
            Assert.Equal( 20, storage.GetAmount( "Wood" ) );

            var route = Serviceable.StateService.Trade.routes.Single();
            EngineLoop.Run( 35, 1f );
            Assert.False( routes.CanCollect( route ) );
            var button = Object.FindObjectOfType<TradeRoutesPopupButton>();
            Assert.False( button.GetComponent<Button>().interactable );
            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "TradingPost" ), new Vector2Int( 2, 2 ) );
            EngineLoop.Run( 6, 1f );
            Assert.True( button.GetComponent<Button>().interactable );
            Assert.Equal( "1", button.transform.Find( "Badge/toCollectCounter" ).GetComponent<TMP_Text>().text );
            routes.Collect( route );
            Assert.Equal( 20, storage.GetAmount( "Amber" ) );
            Assert.Equal( 1, town.standingLevel );
            Assert.Equal( 10, town.currentStandingValue );
        }

        [Fact]
        public void AnAssaultedTraderLosesGoodsAndNeverReturns() // J13
        {
            TestHost.Start();
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            EngineLoop.Run( 32, 1f );
            var trade = (TradeService)Serviceable.TradeService;
            var visit = trade.GetCurrentMainVisit();
            Assert.Equal( "Peddler", visit.trader );
            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "TradingPost" ), new Vector2Int( 2, 2 ) );
            EngineLoop.Step();
            EngineLoop.Click( Object.FindObjectOfType<TraderPanelPopupButton>().gameObject );
            Assert.Contains( "Peddler", string.Join( " ", TraderPanel.Instance.GetComponentsInChildren<TMP_Text>().Select( t => t.text ) ) );
            Assert.Equal( visit.goods.Length, TraderPanel.Instance.GetComponentsInChildren<GoodSlot>().Length );

            var result = trade.AssaultTrader( visit );

            var stolen = result.goods.Single();
            Assert.Equal( 5, Serviceable.StorageService.GetAmount( stolen.name ) );
            Assert.Equal( 0, Serviceable.VillagersService.VillagerCount );
            Assert.True( Serviceable.EffectsService.IsPauseBlocked() );
            Assert.Null( trade.GetCurrentMainVisit() );
            EngineLoop.Run( 40, 1f );
            Assert.Null( trade.GetCurrentMainVisit() );
        }
    }
}
