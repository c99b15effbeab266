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
            construction.Request( new BuildingRequest( workshop, () => { placed = true; construction.FinishRequest(); } ) );
            Point( spot );
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.True( placed );
            Assert.Same( Serviceable.BuildingsService.Constructions.Values.Single(), map.GetObjectOn( spot ) );

            var row = glade.Min( f => f.y );
            var from = glade.Where( f => f.y == row ).Min( f => f.x );
            var to = glade.Where( f => f.y == row ).Max( f => f.x );
            var free = glade.Where( f => f.y == row && map.IsFieldEmpty( f ) ).ToList();
            construction.Request( new FieldRequest( (FarmfieldModel)Serviceable.Settings.GetBuilding( "Farmfield" ), Object.FindObjectOfType<FieldsPlanner>(), construction.FinishRequest ) );
            Point( new Vector2Int( from, row ) );
            EngineLoop.Hold( "leftButton" );
            EngineLoop.Step();
            Point( new Vector2Int( to, row ) );
            EngineLoop.Release( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.All( free, f => Assert.IsType<Farmfield>( map.GetObjectOn( f ) ) );

            var tree = Serviceable.ResourcesService.NaturalResources.Values.First( r => !r.State.isGladeEdge && r.State.field.x > 2 && r.State.field.y > 2 );
            Serviceable.ResourcesService.CurrentHarvestRequest.Value = new HarvestRequest { goodName = "Wood" };
            Serviceable.ModeService.HarvestMode.Value = true;
            Point( tree.State.field );
            EngineLoop.Hold( "leftButton" );
            EngineLoop.Run( 2 );
            EngineLoop.Release( "leftButton" );
            Assert.True( tree.State.marked );

            var roads = Object.FindObjectOfType<RoadPlanner>();
            Point( new Vector2Int( 3, 3 ) );
            roads.SetUp();
            Point( new Vector2Int( 3, 9 ) );
            EngineLoop.Run( 3 );
            Assert.Equal( Enumerable.Range( 3, 7 ).Select( y => new Vector2Int( 3, y ) ), roads.GetPositions().Distinct() );
            Assert.Empty( EngineLoop.Errors );
        }
    }
}
