/*
 * Opens building panels through real input on a started test game and checks what they show and
 * do. The first test places an unfinished workshop and reads its construction view. It then
 * finishes the workshop, checks recipe order, effects and workers, and moves the building twice:
 * once for real and once cancelled with a refund. The second test places a workshop through a
 * construction request and mouse clicks, assigns a crafter through a worker slot, and waits for
 * planks to be produced.
 */
using Rendania.Services;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Controller;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class BuildingPanelTests
    {
        /// <summary>
        /// Finds a child by its transform path under the view and returns its TMP text.
        /// Transform.Find returns null for a path that does not exist, so a renamed child makes
        /// this throw instead of failing an assertion.
        /// </summary>
        static string Text( Component view, string path ) => view.transform.Find( path ).GetComponent<TMP_Text>().text;

        [Fact]
        public void PanelShowsConstructionRecipesEffectsWorkersAndMovesTheBuilding() // J29
        {
            TestHost.Start();
            var settings = Serviceable.Settings;
            var site = new BuildingCreator().CreateBuilding( settings.GetBuilding( "Workshop" ) );
            // The site is placed at a world position offset from the first storage. It starts
            // unfinished, so the panel first shows its construction view.
            site.Place( Serviceable.BuildingsService.Storages.Values.First().transform.position + new Vector3( 0f, 0f, -4f ) );
            var panel = Object.FindObjectOfType<WorkshopPanel>();
            // The steps around the pick give the panel a frame to react, and the panel is read
            // only after the second step.
            EngineLoop.Step();
            Serviceable.GameInputService.Pick( site );
            EngineLoop.Step();
            Assert.Equal( "Workshop", Text( panel, "Content/MainPanel/Name" ) );
            Assert.True( panel.transform.Find( "Content/ConstructionPanel" ).gameObject.activeSelf );
            // Before any effect is applied, the first recipe slot shows planks.
            Assert.Equal( "Planks", panel.GetComponentInChildren<WorkshopRecipeSlot>().transform.Find( "Name" ).GetComponent<TMP_Text>().text );

            // Both effects are applied while the site is still unfinished. After completion the
            // panel lists two recipe slots and shows its effects panel.
            settings.GetEffect( "FastWorkshop" ).Apply();
            settings.GetEffect( "StoneRecipe" ).Apply();
            var crafter = Serviceable.VillagersService.SpawnNewVillager( settings.GetRace( "Human" ) );
            Assert.True( EngineLoop.RunUntil( () => site.BuildingState.finished, 3000, 0.1f ) );
            ( (VillagersService)Serviceable.VillagersService ).SetProfession( crafter, "Crafter", (ProductionBuilding)site, 0 );
            // Picking null and then the site again reopens the panel for the finished building,
            // which now hides the construction panel.
            Serviceable.GameInputService.Pick( null );
            Serviceable.GameInputService.Pick( site );
            EngineLoop.Step();
            Assert.False( panel.transform.Find( "Content/ConstructionPanel" ).gameObject.activeSelf );
            Assert.True( panel.transform.Find( "Content/EffectsPanel" ).gameObject.activeSelf );
            var slots = panel.GetComponentsInChildren<WorkshopRecipeSlot>();
            Assert.Equal( 2, slots.Length );
            // Pressing Up on the second slot raises the stone recipe, so the first slot then reads
            // stone.
            slots[1].transform.Find( "PrioPanel/Up" ).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal( "Stone", Text( panel.GetComponentInChildren<WorkshopRecipeSlot>(), "Name" ) );
            Assert.Contains( crafter.GetDisplayName(), panel.transform.Find( "Content/WorkersPanel" ).GetComponentsInChildren<TMP_Text>().Select( t => t.text ) );

            var camera = GameController.Instance.MainCamera;
            // Takes the first field of the first glade where the workshop fits on the grid. The
            // mouse is over that field's centre when the move button is clicked, and the left
            // button drops the building there.
            var field = Serviceable.GladesService.Glades[0].fields.First( f => Serviceable.MapService.CanPlaceOnGrid( site.BuildingModel, f ) );
            EngineLoop.MoveMouse( camera.WorldToScreenPoint( field.ToWorld() + Constants.V3FieldCenter ) );
            EngineLoop.Click( panel.transform.Find( "Content/MainPanel/MoveButton" ).gameObject );
            EngineLoop.Step();
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
            Assert.Equal( field, site.Field );
            // The map returns the site at its new field, so the move also updated the grid and not
            // only the site's own field.
            Assert.Same( site, Serviceable.MapService.GetObjectOn( field ) );

            // A move cancelled by the cancel mouse button puts it back as it stood and refunds the cost
            var elsewhere = Serviceable.GladesService.Glades[0].fields.Last( f => Serviceable.MapService.CanPlaceOnGrid( site.BuildingModel, f ) );
            // A second move is started toward the glade's last field that fits. It is rotated
            // during the move and then cancelled.
            EngineLoop.Click( panel.transform.Find( "Content/MainPanel/MoveButton" ).gameObject );
            EngineLoop.MoveMouse( camera.WorldToScreenPoint( elsewhere.ToWorld() + Constants.V3FieldCenter ) );
            Assert.True( EngineLoop.PressAction( "BuildingRotation" ) );
            EngineLoop.Run( 2 );
            // While the move is still open, the site already stands on the new field.
            Assert.Equal( elsewhere, site.Field );
            EngineLoop.Press( "rightButton" );
            EngineLoop.Run( 2 );
            // After the right button, the site is back on the earlier field with rotation 0, so
            // the cancel reverts both the position and the rotation applied during the move.
            Assert.Equal( field, site.Field );
            Assert.Equal( 0, site.BuildingState.rotation );
            Assert.Same( site, Serviceable.MapService.GetObjectOn( field ) );
            Assert.False( Serviceable.ModeService.BuildingMovingMode.Value );
            var trends = Serviceable.StateService.Trends;
            // The refund may still be queued or may already be booked under its good, so both
            // lists are searched. Exactly one BuildingMoveRefund must exist, and it returns one
            // wood.
            var refund = trends.queuedOperations.Concat( trends.goodsOperations.Values.SelectMany( o => o ) ).Single( o => o.type == Model.StorageOperationType.BuildingMoveRefund );
            Assert.Equal( ( "Wood", 1 ), ( refund.good, refund.amount ) );

            // The preview is built from the model and not from the placed site, and it shows the
            // workers text as x2.
            var preview = ViewFactory.Create<WorkshopPreview>( panel.transform.parent );
            preview.Show( (WorkshopModel)settings.GetBuilding( "Workshop" ) );
            Assert.Equal( "x2", Text( preview, "MainPanel/Workers/Text" ) );
            Assert.Empty( EngineLoop.Errors );
        }

        /// <summary>
        /// Moves the mouse over a world point and steps once before pressing. It then clicks the
        /// left button and runs two steps for the click to be handled.
        /// </summary>
        static void ClickOn( Vector3 world )
        {
            EngineLoop.MoveMouse( GameController.Instance.MainCamera.WorldToScreenPoint( world ) );
            EngineLoop.Step();
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 2 );
        }

        [Fact]
        public void AClickedWorkshopsPanelGivesItACrafterWhoMakesItsRecipe() // J29
        {
            TestHost.Start();
            var construction = Serviceable.ConstructionService;
            var model = Serviceable.Settings.GetBuilding( "Workshop" );
            // FinishRequest is the request's callback, so the request closes after one placement.
            construction.Request( new BuildingRequest( model, construction.FinishRequest ) );
            ClickOn( Serviceable.GladesService.Glades[0].fields.First( f => Serviceable.MapService.CanPlaceOnGrid( model, f ) ).ToWorldCenter() );
            var site = Serviceable.BuildingsService.Constructions.Values.Single();
            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            // Placing the site leaves nothing picked, so the later click on the site is what opens
            // its panel.
            Assert.Null( Serviceable.GameInputService.PickedObject.Value );
            Assert.True( EngineLoop.RunUntil( () => site.BuildingState.finished, 3000, 0.1f ) );

            ClickOn( site.Center );
            EngineLoop.Step();
            var panel = Object.FindObjectOfType<WorkshopPanel>();
            Assert.Equal( "Workshop", Text( panel, "Content/MainPanel/Name" ) );
            var slot = panel.GetComponentInChildren<BuildingWorkerSlot>();
            // With no race chosen yet, clicking the worker slot assigns nobody.
            EngineLoop.Click( slot.gameObject );
            Assert.Equal( 0, ( (Workshop)site ).CountWorkers() );
            // Choosing a race in the races HUD first lets the next slot click assign a villager,
            // and the slot then shows a name.
            EngineLoop.Click( Object.FindObjectOfType<RacesHUDSlot>().transform.Find( "RaceIcon" ).gameObject );
            EngineLoop.Click( slot.gameObject );
            EngineLoop.Step();
            Assert.Equal( 1, ( (Workshop)site ).CountWorkers() );
            Assert.NotEmpty( Text( slot, "Name" ) );
            // The assigned crafter then produces planks at the finished workshop.
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StatsService.GetProducedAmount( "Planks" ) > 0, 3000, 0.1f ) );
            Assert.Empty( EngineLoop.Errors );
        }
    }
}
