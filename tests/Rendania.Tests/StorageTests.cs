using Rendania.Services;
using System.Linq;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Model;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class StorageTests
    {
        [Fact]
        public void GoodsAreStoredLockedTakenAndReleasedInTheMainStorage() // J9
        {
            TestHost.Start();
            var storage = (StorageService)Serviceable.StorageService;
            Assert.Equal( 30, storage.GetAmount( "Wood" ) );

            storage.Store( new Good( "Stone", 5 ), StorageOperationType.Production );
            storage.Lock( new Good( "Wood", 10 ), 7, StorageOperationType.Construction );
            Assert.Equal( 20, storage.GetAmount( "Wood" ) );
            storage.Release( 7, StorageOperationType.Construction );
            Assert.Equal( 30, storage.GetAmount( "Wood" ) );
            storage.Lock( new Good( "Wood", 10 ), 7, StorageOperationType.Construction );
            Assert.Equal( new Good( "Wood", 10 ), storage.Take( 7 ) );
            Assert.Equal( 20, storage.GetAmount( "Wood" ) );
            Assert.Equal( 5, storage.GetAmount( "Stone" ) );

            ( (StoragePrefsService)Serviceable.StoragePrefsService ).SetLimit( "Wood", 15 );
            Assert.Equal( 5, storage.Main.GetAmountWithLimit( "Wood" ) );
        }

        [Fact]
        public void WarehousesShareTheStockAndCraftersTakeOnlyWhatIsAboveTheLimit() // J9
        {
            TestHost.Start();
            var origin = Serviceable.BuildingsService.Storages.Values.First().Field;
            var second = (Storage)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "MainStorage" ), origin + new Vector2Int( 16, 0 ) );
            var workshop = (Workshop)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Workshop" ), origin + new Vector2Int( 16, -4 ) );
            Assert.Equal( 30, second.GetAmount( "Wood" ) );
            Assert.Same( workshop.ProductionStorage, Serviceable.StorageService.GetStorage( workshop.Id ) );

            ( (StoragePrefsService)Serviceable.StoragePrefsService ).SetLimit( "Wood", 25 );
            var crafter = Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            ( (VillagersService)Serviceable.VillagersService ).SetProfession( crafter, "Crafter", workshop, 0 );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StatsService.GetProducedAmount( "Planks" ) == 2, 3000, 0.1f ) );
            EngineLoop.Run( 300, 0.1f );
            Assert.Equal( 25, second.GetAmount( "Wood" ) );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void EachStockChangeIsLoggedWithItsNameAndDescription() // J10
        {
            TestHost.Start();
            var operations = (StorageOperationsService)Serviceable.GameServices.StorageOperationsService;
            var caravan = Serviceable.StateService.Trends.queuedOperations.Single( o => o.type == StorageOperationType.InitialCaravan );
            Assert.Equal( ( "Wood", 30 ), ( caravan.good, caravan.amount ) );
            Assert.Equal( "Initial caravan", operations.GetDisplayName( caravan ) );
            Assert.Equal( "Goods brought to found the settlement.", operations.GetDescription( caravan ) );

            var main = Serviceable.StorageService.Main;
            Serviceable.StorageService.Remove( new Good( "Wood", 4 ), main.ModelName, main.Id, StorageOperationType.BuildingGeneric );
            Serviceable.StorageService.Remove( new Good( "Wood", 2 ), main.ModelName, main.Id, StorageOperationType.BuildingGeneric );
            var removal = Serviceable.StateService.Trends.queuedOperations.Single( o => o.type == StorageOperationType.BuildingGeneric );
            Assert.Equal( -6, removal.amount );
            Assert.Equal( "Main Storage", operations.GetDisplayName( removal ) );
            Assert.True( operations.ExecutePreview( removal ) );
            Assert.Equal( main.Center, GameController.Instance.CameraController.transform.parent.position );
        }

        [Fact]
        public void TrendsKeepTheStockHistoryAsGameTimePasses() // J11
        {
            TestHost.Start();
            EngineLoop.Run( 12, 1f );
            Serviceable.StorageService.Store( new Good( "Wood", 10 ), StorageOperationType.Production );
            EngineLoop.Run( 11, 1f );

            var trends = (TrendsService)Serviceable.TrendsService;
            Assert.Equal( 35, trends.GetGoodAverageAmount( "Wood", 20f ) );
            Assert.Equal( 40, trends.GetGoodAverageAmount( "Wood", 10f ) );
            ( (StoragePrefsService)Serviceable.StoragePrefsService ).Track( new Good( "Wood", 0 ) );
            Assert.Equal( 35, trends.GetTrackedAverageAmount( 20f ) );
            Assert.Equal( 2, Serviceable.StateService.Trends.goodsOperations["Wood"].Count );
        }
    }
}
