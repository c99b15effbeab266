/*
 * Exercises the settlement's storage: storing goods, locking them under a numbered id, releasing
 * or taking them, and stock limits that hold goods back from crafters. It also checks the log of
 * each stock change with its label, description and preview. Each test starts a fresh game through
 * TestHost, whose initial caravan brings 30 wood, and then drives the engine loop for input and
 * game time. ClickOn clicks a world point through the main camera. Logged finds a change whether
 * it is still queued or already in a good's history.
 */
using Rendania.Services;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Controller;
using Rendania.Model;
using Rendania.View.HUD;
using Rendania.View.Trends;
using TMPro;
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
            // Every sum below starts from the 30 wood of the initial caravan.
            Assert.Equal( 30, storage.GetAmount( "Wood" ) );

            storage.Store( new Good( "Stone", 5 ), StorageOperationType.Production );
            // This locks 8 stone when only 5 are stored; releasing under the same id 8 leaves the
            // stored 5 as they were.
            storage.Lock( new Good( "Stone", 8 ), 8, StorageOperationType.Construction );
            storage.Release( 8, StorageOperationType.Construction );
            Assert.Equal( 5, storage.GetAmount( "Stone" ) );
            // Locking 10 wood under id 7 hides it from GetAmount, so 30 - 10 = 20 until the lock
            // ends.
            storage.Lock( new Good( "Wood", 10 ), 7, StorageOperationType.Construction );
            Assert.Equal( 20, storage.GetAmount( "Wood" ) );
            storage.Release( 7, StorageOperationType.Construction );
            Assert.Equal( 30, storage.GetAmount( "Wood" ) );
            // The same lock again, but this time it is ended by Take instead of Release.
            storage.Lock( new Good( "Wood", 10 ), 7, StorageOperationType.Construction );
            // Take returns the locked good and removes it from stock, so wood stays at 20 instead
            // of going back to 30.
            Assert.Equal( new Good( "Wood", 10 ), storage.Take( 7 ) );
            Assert.Equal( 20, storage.GetAmount( "Wood" ) );
            // The wood locks never touched the stone.
            Assert.Equal( 5, storage.GetAmount( "Stone" ) );

            ( (StoragePrefsService)Serviceable.StoragePrefsService ).SetLimit( "Wood", 15 );
            // With a limit of 15 wood, the main storage offers only what lies above it: 20 stored
            // - 15 = 5.
            Assert.Equal( 5, storage.Main.GetAmountWithLimit( "Wood" ) );
        }

        [Fact]
        public void WarehousesShareTheStockAndCraftersTakeOnlyWhatIsAboveTheLimit() // J9
        {
            TestHost.Start();
            var origin = Serviceable.BuildingsService.Storages.Values.First().Field;
            // A second storage is built 16 fields east of the first, and the workshop 4 fields
            // south of it.
            var second = (Storage)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "MainStorage" ), origin + new Vector2Int( 16, 0 ) );
            var workshop = (Workshop)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Workshop" ), origin + new Vector2Int( 16, -4 ) );
            // The new storage reports the same 30 wood as the main one, because storages share one
            // stock.
            Assert.Equal( 30, second.GetAmount( "Wood" ) );
            // The service returns the workshop's own production storage for the workshop's id.
            Assert.Same( workshop.ProductionStorage, Serviceable.StorageService.GetStorage( workshop.Id ) );

            ( (StoragePrefsService)Serviceable.StoragePrefsService ).SetLimit( "Wood", 25 );
            // With the limit set to 25 above, only 5 of the 30 wood are open to the crafter.
            var crafter = Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            ( (VillagersService)Serviceable.VillagersService ).SetProfession( crafter, "Crafter", workshop, 0 );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StatsService.GetProducedAmount( "Planks" ) == 2, 3000, 0.1f ) );
            // Running on gives the crafter more chances to take wood, so the next check shows the
            // limit still holds.
            EngineLoop.Run( 300, 0.1f );
            // Wood ends at exactly the limit: the crafter used the 5 above it and nothing below.
            Assert.Equal( 25, second.GetAmount( "Wood" ) );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void EachStockChangeIsLoggedWithItsNameAndDescription() // J10
        {
            TestHost.Start();
            var operations = (StorageOperationsService)Serviceable.GameServices.StorageOperationsService;
            // Right after start, the initial caravan is still in queuedOperations.
            var caravan = Serviceable.StateService.Trends.queuedOperations.Single( o => o.type == StorageOperationType.InitialCaravan );
            Assert.Equal( ( "Wood", 30 ), ( caravan.good, caravan.amount ) );
            Assert.Equal( "Initial caravan", operations.GetDisplayName( caravan ) );
            Assert.Equal( "Goods brought to found the settlement.", operations.GetDescription( caravan ) );

            var main = Serviceable.StorageService.Main;
            // Two removals of the same type from the same building merge into one queued entry: -4
            // and -2 become a single -6.
            Serviceable.StorageService.Remove( new Good( "Wood", 4 ), main.ModelName, main.Id, StorageOperationType.BuildingGeneric );
            Serviceable.StorageService.Remove( new Good( "Wood", 2 ), main.ModelName, main.Id, StorageOperationType.BuildingGeneric );
            var removal = Serviceable.StateService.Trends.queuedOperations.Single( o => o.type == StorageOperationType.BuildingGeneric );
            Assert.Equal( -6, removal.amount );
            Assert.Equal( "Main Storage", operations.GetDisplayName( removal ) );
            Assert.Equal( "Settlement", operations.GetLabel( removal ) );
            // Previewing a building's entry moves the camera rig, which is the camera's parent,
            // onto the building's center.
            Assert.True( operations.ExecutePreview( removal ) );
            Assert.Equal( main.Center, GameController.Instance.CameraController.transform.parent.position );
        }

        /// <summary>
        /// One frame passes with the mouse over the point before the left button is pressed, and
        /// three more frames let the click take effect.
        /// </summary>
        static void ClickOn( Vector3 world )
        {
            EngineLoop.MoveMouse( GameController.Instance.MainCamera.WorldToScreenPoint( world ) );
            EngineLoop.Step();
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 3 );
        }

        // The logged stock change of the type, with the label and description its entry in the storage log shows
        static (string, int, string, string) Logged( StorageOperationType type )
        {
            var trends = Serviceable.StateService.Trends;
            // A change may still wait in queuedOperations or may already be in the per-good
            // history, goodsOperations, so both are searched. Single requires exactly one change
            // of the type.
            var operation = trends.queuedOperations.Concat( trends.goodsOperations.Values.SelectMany( o => o ) ).Single( o => o.type == type );
            var operations = (StorageOperationsService)Serviceable.GameServices.StorageOperationsService;
            return ( operation.good, operation.amount, operations.GetLabel( operation ), operations.GetDescription( operation ) );
        }

        [Fact]
        public void AMovedBuildingPaysUnderTheMoveAndADestroyedOneRefundsUnderTheRemoval() // J10
        {
            TestHost.Start();
            var model = Serviceable.Settings.GetBuilding( "Workshop" );
            // These are the fields of the first glade where a workshop fits; the first one gets
            // the build and the last one is the target of the move.
            var spots = Serviceable.GladesService.Glades[0].fields.Where( f => Serviceable.MapService.CanPlaceOnGrid( model, f ) ).ToList();
            Serviceable.ConstructionService.Request( new BuildingRequest( model, Serviceable.ConstructionService.FinishRequest ) );
            ClickOn( spots[0].ToWorldCenter() );
            var workshop = Serviceable.BuildingsService.Constructions.Values.Single();
            // The spawned villager is the one who builds the construction site.
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            Assert.True( EngineLoop.RunUntil( () => workshop.BuildingState.finished, 3000, 0.1f ) );

            ClickOn( workshop.Center );
            // The first click on the building opened the workshop panel, which holds the move
            // button.
            EngineLoop.Click( Object.FindObjectOfType<WorkshopPanel>().transform.Find( "Content/MainPanel/MoveButton" ).gameObject );
            ClickOn( spots.Last().ToWorldCenter() );
            Assert.Equal( spots.Last(), workshop.Field );
            // The move cost 1 wood and is logged as -1 under the move type.
            Assert.Equal( ( "Wood", -1, "Building move", "Goods paid to move a building." ), Logged( StorageOperationType.BuildingMove ) );

            // The removal action arms removal, and the next click on the building destroys it.
            Assert.True( EngineLoop.PressAction( "RemovalButton" ) );
            EngineLoop.Run( 2 );
            ClickOn( workshop.Center );
            // Unity's overloaded == treats a destroyed object as null even though the reference
            // itself is not null, which is why this compares with == and does not use Assert.Null.
            Assert.True( workshop == null );
            // The removal gave back 2 wood.
            Assert.Equal( ( "Wood", 2, "Building removal", "Goods given back when a building was removed." ), Logged( StorageOperationType.BuildingRemoval ) );
        }

        [Fact]
        public void TrendsKeepTheStockHistoryAsGameTimePasses() // J11
        {
            TestHost.Start();
            EngineLoop.Run( 12, 1f );
            Serviceable.StorageService.Store( new Good( "Wood", 10 ), StorageOperationType.Production );
            EngineLoop.Run( 11, 1f );

            var trends = (TrendsService)Serviceable.TrendsService;
            // The 10-second window holds only samples taken after the store, all at 40. The
            // 20-second window reaches back before the store, so it mixes 30 and 40 into 35.
            Assert.Equal( 35, trends.GetGoodAverageAmount( "Wood", 20f ) );
            Assert.Equal( 40, trends.GetGoodAverageAmount( "Wood", 10f ) );
            ( (StoragePrefsService)Serviceable.StoragePrefsService ).Track( new Good( "Wood", 0 ) );
            // Once wood is tracked, the tracked average over 20 matches the wood average.
            Assert.Equal( 35, trends.GetTrackedAverageAmount( 20f ) );
            // Wood's history holds its two changes: the initial caravan and the production store.
            Assert.Equal( 2, Serviceable.StateService.Trends.goodsOperations["Wood"].Count );
        }

        [Fact]
        public void TheTrendsPopupOpensOnItsKeyAndShowsTheGraphOfANewGood() // J11
        {
            TestHost.Start();
            EngineLoop.Run( 2 );
            Serviceable.StorageService.Store( new Good( "Stone", 5 ), StorageOperationType.Production );
            EngineLoop.Run( 11, 1f );
            var materials = Object.FindObjectOfType<GoodsCategoryHUDSlot>().GetComponentsInChildren<TMP_Text>().Select( t => t.text );
            Assert.Contains( "35", materials );

            // The n key toggles the trends popup, and the next step shows it.
            EngineLoop.Press( "n" );
            EngineLoop.Step();
            var popup = Object.FindObjectOfType<TrendsPopup>();
            Assert.True( popup.IsShown() );
            EngineLoop.Step();
            // The search runs on onEndEdit, and the lower-case "stone" picks the Stone graph.
            popup.GetComponentInChildren<TMP_InputField>().onEndEdit.Invoke( "stone" );
            var pointer = Object.FindObjectOfType<GraphPointer>();
            EngineLoop.MoveMouse( new Vector2( 5000f, 0f ) );
            EngineLoop.PointerEnter( pointer.gameObject );
            // The newest sample, at the graph's right end, counted the stone stored before it
            Assert.Equal( "5", pointer.GetComponentsInChildren<TMP_Text>().Single().text );

            // The same key closes the popup again.
            EngineLoop.Press( "n" );
            EngineLoop.Step();
            Assert.False( popup.IsShown() );
        }
    }
}
