/*
 * Checks storage carts on a started game. A cart created for a mine or collector that holds goods
 * loads them, brings them to storage and empties the building's production storage. Picking the
 * cart or clicking it on the map opens its panel. The follow button makes the camera rig track the
 * cart until a right click stops it. A save taken while the cart carries goods finishes the trip
 * after loading.
 */
using Rendania.Buildings;
using Rendania.Characters.UI;
using Rendania.Controller;
using Rendania.Model;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class CartsTests
    {
        [Fact]
        public void CartCarriesGoodsToTheStorageShowsInItsPanelAndDies() // J28
        {
            TestHost.Start();
            var mine = (Mine)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Mine" ), new Vector2Int( 14, 20 ) );
            mine.ProductionStorage.Store( new Good( "Stone", 3 ) );
            var cart = Serviceable.CartsService.CreateCart( Serviceable.Settings.GetCart( "StorageCart" ), mine );

            // The cart first loads the goods from the mine. The next wait then sees all three
            // stones arrive in storage.
            Assert.True( EngineLoop.RunUntil( () => !cart.state.carriedGood.IsNone(), 2000 ) );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StorageService.GetAmount( "Stone" ) == 3, 2000 ) );
            // Nothing is left behind in the mine's production storage once the stones arrive.
            Assert.Equal( 0, mine.ProductionStorage.Goods.CountAll() );

            cart.Pick();
            EngineLoop.Run( 2 );
            Assert.Equal( "Storage cart", Object.FindObjectOfType<CartPanel>().transform.Find( "Content/MainPanel/Name" ).GetComponent<TMPro.TMP_Text>().text );

            // Die removes the cart from the actors state within two steps. Its Unity object is
            // destroyed later, so Unity's overloaded == null turns true only after more frames.
            cart.Die();
            EngineLoop.Run( 2 );
            Assert.Empty( Serviceable.StateService.Actors.carts );
            Assert.False( cart == null );
            Assert.True( EngineLoop.RunUntil( () => cart == null, 2000 ) );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void ACartClickedOnTheMapShowsItsPanelAndTheCameraFollowsItUntilThePanelCloses() // J28
        {
            TestHost.Start();
            var mine = (Mine)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Mine" ), new Vector2Int( 14, 20 ) );
            mine.ProductionStorage.Store( new Good( "Stone", 3 ) );
            var cart = Serviceable.CartsService.CreateCart( Serviceable.Settings.GetCart( "StorageCart" ), mine );
            Assert.True( EngineLoop.RunUntil( () => !cart.state.carriedGood.IsNone(), 2000 ) );

            // The mouse is moved over the cart's world position and stepped once before the left
            // press, so the click lands on the cart.
            EngineLoop.MoveMouse( GameController.Instance.MainCamera.WorldToScreenPoint( cart.Position ) );
            EngineLoop.Step();
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            var panel = Object.FindObjectOfType<CartPanel>();
            Assert.Equal( "Storage cart", panel.transform.Find( "Content/MainPanel/Name" ).GetComponent<TMPro.TMP_Text>().text );
            EngineLoop.Click( panel.transform.Find( "Content/TargetUnitButton" ).gameObject );
            EngineLoop.Run( 10 );
            var rig = GameController.Instance.CameraController.transform.parent;
            // After ten steps the rig's position equals the cart's position.
            Assert.Equal( cart.Position, rig.position );

            EngineLoop.Press( "rightButton" );
            EngineLoop.Run( 2 );
            // The rig's position after the right click stays the same for ten more steps while the
            // cart moves away, so following has stopped.
            var left = rig.position;
            EngineLoop.Run( 10 );
            Assert.Equal( left, rig.position );
            Assert.NotEqual( cart.Position, rig.position );
        }

        [Fact]
        public void CollectorsCartIsSavedMidTripAndStoresAfterLoad() // J28
        {
            TestHost.Start();
            EngineLoop.Run( 10 ); // the new game's first save
            var collector = (Collector)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Collector" ), new Vector2Int( 14, 20 ) );
            collector.ProductionStorage.Store( new Good( "Berries", 3 ) );
            var cart = Serviceable.CartsService.CreateCart( Serviceable.Settings.GetCart( "StorageCart" ), collector );
            Assert.True( EngineLoop.RunUntil( () => !cart.state.carriedGood.IsNone(), 2000 ) );

            // The save is taken while the cart holds the berries. After restarting from the data
            // folder, the reloaded cart finishes the trip and storage ends with all three.
            Serviceable.StateService.SaveState();
            TestHost.Start( TestHost.DataFolder );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StorageService.GetAmount( "Berries" ) == 3, 2000 ) );
            Assert.Empty( EngineLoop.Errors );
        }
    }
}
