/*
 * Drives construction through mouse input on a started game. The first test places a workshop by
 * request, drags a row of farm fields, marks a tree in harvest mode and plans a straight road. The
 * second rotates a workshop before placing it, builds a field on marked grass, works the harvest
 * slots and destroys the site. The third saves while a builder is inside a site and checks the
 * inside count after loading.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Services;
using Rendania.View.HUD;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class ConstructionTests
    {
        /// <summary>
        /// Moves the mouse over the centre of a grid field and steps once, so the input systems see
        /// the new position before any button is used.
        /// </summary>
        static void Point( Vector2Int field )
        {
            var camera = GameController.Instance.MainCamera;
            EngineLoop.MoveMouse( camera.WorldToScreenPoint( field.ToWorld() + Constants.V3FieldCenter ) );
            EngineLoop.Step();
        }

        [Fact]
        public void RequestsPutBuildingAndFieldsDownHarvestAreaMarksTreesAndRoadsArePlanned() // J30
        {
            TestHost.Start();
            EngineLoop.Step();
            var construction = Serviceable.ConstructionService;
            var map = Serviceable.MapService;
            var glade = Serviceable.GladesService.Glades[0].fields;
            var workshop = Serviceable.Settings.GetBuilding( "Workshop" );

            var spot = glade.First( f => map.CanPlaceOnGrid( workshop, f ) );
            var placed = false;
            // The callback sets placed and then closes the request, so the assertion shows that
            // the left click reached the request.
            construction.Request( new BuildingRequest( workshop, () => { placed = true; construction.FinishRequest(); } ) );
            Point( spot );
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.True( placed );
            Assert.Same( Serviceable.BuildingsService.Constructions.Values.Single(), map.GetObjectOn( spot ) );

            // The row is the glade's lowest y, and from and to are that row's outermost x. free
            // keeps only the row's fields that were empty before the drag, since occupied ones
            // cannot take a farm field.
            var row = glade.Min( f => f.y );
            var from = glade.Where( f => f.y == row ).Min( f => f.x );
            var to = glade.Where( f => f.y == row ).Max( f => f.x );
            var free = glade.Where( f => f.y == row && map.IsFieldEmpty( f ) ).ToList();
            construction.Request( new FieldRequest( (FarmfieldModel)Serviceable.Settings.GetBuilding( "Farmfield" ), Object.FindObjectOfType<FieldsPlanner>(), construction.FinishRequest ) );
            Point( new Vector2Int( from, row ) );
            // Hold, step, move to the row's far end and release form a drag. Every field in free
            // then holds a Farmfield.
            EngineLoop.Hold( "leftButton" );
            EngineLoop.Step();
            Point( new Vector2Int( to, row ) );
            EngineLoop.Release( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.All( free, f => Assert.IsType<Farmfield>( map.GetObjectOn( f ) ) );

            // Picks a tree that is not on the glade edge and has both x and y above 2.
            var tree = Serviceable.ResourcesService.NaturalResources.Values.First( r => !r.State.isGladeEdge && r.State.field.x > 2 && r.State.field.y > 2 );
            Serviceable.ResourcesService.CurrentHarvestRequest.Value = new HarvestRequest { goodName = "Wood" };
            Serviceable.ModeService.HarvestMode.Value = true;
            Point( tree.State.field );
            EngineLoop.Hold( "leftButton" );
            EngineLoop.Run( 2 );
            EngineLoop.Release( "leftButton" );
            Assert.True( tree.State.marked );

            var roads = Object.FindObjectOfType<RoadPlanner>();
            // The planner is set up with the mouse at (3,3) and then sees (3,9). Range(3,7) yields
            // y from 3 to 9, the seven fields of the straight road, and Distinct drops positions
            // the planner lists twice.
            Point( new Vector2Int( 3, 3 ) );
            roads.SetUp();
            Point( new Vector2Int( 3, 9 ) );
            EngineLoop.Run( 3 );
            Assert.Equal( Enumerable.Range( 3, 7 ).Select( y => new Vector2Int( 3, y ) ), roads.GetPositions().Distinct() );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void AFieldIsBuiltAndUnmarksTheGrassABuildingTurnsAHarvestSlotStartsTheToolAndDestructionRemoves() // J30
        {
            TestHost.Start();
            EngineLoop.Step();
            var construction = Serviceable.ConstructionService;
            var map = Serviceable.MapService;
            var workshop = Serviceable.Settings.GetBuilding( "Workshop" );
            construction.Request( new BuildingRequest( workshop, construction.FinishRequest ) );
            Point( Serviceable.GladesService.Glades[0].fields.First( f => map.CanPlaceOnGrid( workshop, f ) ) );
            // One rotation while the site follows the mouse gives rotation 1. That puts the
            // entrance 1.5 units toward -x from the centre, checked within 0.01.
            Assert.True( EngineLoop.PressAction( "BuildingRotation" ) );
            EngineLoop.Run( 2 );
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            var site = Serviceable.BuildingsService.Constructions.Values.Single();
            Assert.Equal( 1, site.BuildingState.rotation );
            Assert.True( Vector3.Distance( site.Center + new Vector3( -1.5f, 0f, 0f ), site.Entrance ) < 0.01f );

            construction.Request( new FieldRequest( (FarmfieldModel)Serviceable.Settings.GetBuilding( "Farmfield" ), Object.FindObjectOfType<FieldsPlanner>(), construction.FinishRequest ) );
            // Takes the first field still marked as grass. After the farm field is built on it, no
            // field on the map may remain marked.
            var grass = map.Fields.objects.First( f => f.IsMarked );
            Point( new Vector2Int( grass.X, grass.Y ) );
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.DoesNotContain( map.Fields.objects, f => f.IsMarked );
            var field = (Farmfield)map.GetObjectOn( new Vector2Int( grass.X, grass.Y ) );
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            Assert.True( EngineLoop.RunUntil( () => field.BuildingState.finished, 3000, 0.1f ) );

            var slots = Object.FindObjectsOfType<HarvestSlot>();
            // There is one harvest slot per natural resource of the biome plus one cancel slot.
            Assert.Equal( Serviceable.Biome.naturalResources.Length + 1, slots.Length );
            // Clicking cancel turns harvest mode on. The first resource slot then selects Wood
            // without cancel, and clicking that same slot again turns harvest mode off.
            EngineLoop.Click( slots.Single( s => s.IsCancel ).gameObject );
            Assert.True( Serviceable.ModeService.HarvestMode.Value );
            EngineLoop.Click( slots.First( s => !s.IsCancel ).gameObject );
            var request = Serviceable.ResourcesService.CurrentHarvestRequest.Value;
            Assert.Equal( ( "Wood", false ), ( request.goodName, request.isCancel ) );
            EngineLoop.Click( slots.First( s => !s.IsCancel ).gameObject );
            Assert.False( Serviceable.ModeService.HarvestMode.Value );

            var spot = site.Field;
            // The destroy button is clicked and the left button is pressed over the site's field.
            // The site is then removed, so its Unity object compares equal to null and the field
            // is empty.
            EngineLoop.Click( Object.FindObjectOfType<DestroyBuildingButton>().transform.Find( "button" ).gameObject );
            Point( spot );
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.True( site == null );
            Assert.True( map.IsFieldEmpty( spot ) );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void AfterALoadASiteCountsItsBuilderInsideOnce()
        {
            TestHost.Start();
            var workshop = Serviceable.Settings.GetBuilding( "Workshop" );
            var site = new BuildingCreator().CreateBuilding( workshop );
            site.Place( Serviceable.GladesService.Glades[0].fields.First( f => Serviceable.MapService.CanPlaceOnGrid( workshop, f ) ).ToWorld() );
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            // The wait ends once the builder is inside, so the save records a site with one
            // villager in it.
            Assert.True( EngineLoop.RunUntil( () => site.BuildingState.villagersInside > 0, 3000, 0.1f ) );
            Serviceable.StateService.SaveState();

            TestHost.Start( TestHost.DataFolder );
            site = Serviceable.BuildingsService.Constructions.Values.Single();
            EngineLoop.Run( 10, 0.1f );
            // After loading and ten steps the count is still 1, so the loaded builder is not
            // counted a second time.
            Assert.Equal( 1, site.BuildingState.villagersInside );
        }
    }
}
