using System.Linq;
using Rendania.Model;
using UnityEngine;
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
            var routes = Serviceable.TradeRoutesService;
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
            EngineLoop.Run( 6, 1f );
            routes.Collect( route );
            Assert.Equal( 20, storage.GetAmount( "Amber" ) );
            Assert.Equal( 1, town.standingLevel );
            Assert.Equal( 10, town.currentStandingValue );
        }

        [Fact]
        public void AnAssaultedTraderLosesGoodsAndNeverReturns() // J13
        {
            TestHost.Start();
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ), Vector3.zero, Quaternion.identity );
            EngineLoop.Run( 32, 1f );
            var trade = Serviceable.TradeService;
            var visit = trade.GetCurrentMainVisit();
            Assert.Equal( "Peddler", visit.trader );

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
