/*
 * Plays games to their end and checks what the result screens show. WinByResolve is shared: it
 * spawns two villagers of each race and stores berries, then steps until the objectives report a
 * win, and lets 80 more frames play out the result screen. One test first assigns a gatherer
 * through clicks on the HUD, then checks the score, the completed cycle goal, its tooltip and the
 * move to the credits, while collecting every logged error. The other overcrowds the settlement
 * until the reputation penalty loses the game.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Controller;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.View.HUD.Result;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class ResultTests
    {
        // Fed villagers of each race give reputation from their resolve until the game is won and its result shows
        internal static void WinByResolve()
        {
            foreach ( var race in Serviceable.Settings.Races )
                for ( var i = 0; i < 2; i++ )
                    Serviceable.VillagersService.SpawnNewVillager( race );
            // 60 berries are stored as production so the villagers have food while their resolve
            // builds up.
            Serviceable.StorageService.Store( new Good( "Berries", 60 ), StorageOperationType.Production );

            // Allows up to 600 frames, with 1f passed as each frame's step; RunUntil returns false
            // if the budget ends without a win.
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StateService.GameObjectives.hasWon, 600, 1f ) );
            EngineLoop.Run( 80 );
        }

        /// <summary>
        /// Gathers the text of every TMP_Text under each component of type T in the scene, so an
        /// assertion can look for a line without knowing the hierarchy.
        /// </summary>
        static string[] Texts<T>() where T : Component =>
            Object.FindObjectsOfType<T>().SelectMany( v => v.GetComponentsInChildren<TMP_Text>() ).Select( t => t.text ).ToArray();

        [Fact]
        public void AGameWonByResolveShowsItsScoreAndTheCycleGoalsItReached() // J23, J21
        {
            TestHost.Start();
            var errors = new List<string>();
            // Only errors and exceptions are kept. The handler is removed before the final
            // assertion so that later logging cannot add to this list.
            Application.LogCallback onLog = ( text, trace, type ) =>
            {
                if ( type == LogType.Error || type == LogType.Exception )
                    errors.Add( text );
            };
            Application.logMessageReceived += onLog;
            // A gatherer works at his collector until the game is won
            var human = Serviceable.Settings.GetRace( "Human" );
            var gatherer = Serviceable.VillagersService.SpawnNewVillager( human );
            var collector = new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Collector" ), new Vector2Int( 2, 2 ) );
            // The mouse is placed over the collector's center and one frame is stepped before
            // pressing, so the press lands on the building and opens its panel.
            EngineLoop.MoveMouse( GameController.Instance.MainCamera.WorldToScreenPoint( collector.Center ) );
            EngineLoop.Step();
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 4 );
            // Picking the human race icon and then the worker slot assigns a human to the
            // collector, which must turn the spawned villager into a gatherer.
            EngineLoop.Click( Object.FindObjectsOfType<RacesHUDSlot>().Single( s => s.GetRaceModel() == human ).transform.Find( "RaceIcon" ).gameObject );
            EngineLoop.Click( Object.FindObjectOfType<BuildingWorkerSlot>().gameObject );
            Assert.Equal( "Gatherer", gatherer.Profession );
            WinByResolve();

            Assert.True( Serviceable.TimeScaleService.IsPaused() );
            Assert.Contains( "Score: 400", Texts<GameScorePanel>() );
            Assert.True( Serviceable.WorldStateService.Cycle.activeCycleGoals.Single( g => g.model == "ResolveReputation" ).completed );
            Assert.Single( Object.FindObjectsOfType<GoalProgressionSlot>() );
            EngineLoop.PointerEnter( Object.FindObjectOfType<GoalProgressionSlot>().gameObject );
            Assert.Contains( "Deed", Texts<ModelTooltip>() );

            EngineLoop.Click( GameObject.Find( "MenuButton" ) );
            // The menu button must lead to the credits within 10 frames, and the meta state
            // records that the seal credits were shown.
            Assert.True( EngineLoop.RunUntil( () => GameObject.Find( "Credits" ) != null, 10 ) );
            Assert.True( Serviceable.MetaStateService.Credits.sealCreditsShown );
            // The villagers and their work end with the game scene, and nothing is logged as an error
            EngineLoop.Run( 120 );
            // The handler is removed only after the 120 frames, so errors from the game scene's
            // end are counted too.
            Application.logMessageReceived -= onLog;
            Assert.Empty( errors );
        }
    
        [Fact]
        public void TheGameIsLostOnceTheVillagersWhoLeftBringThePenaltyToTheBiomesLimit()
        {
            TestHost.Start();
            foreach ( var race in Serviceable.Settings.Races )
                for ( var i = 0; i < 10; i++ )
                    Serviceable.VillagersService.SpawnNewVillager( race );

            // Ten villagers of each race are spawned, and up to 1500 frames with a step of 1f are
            // allowed for the loss to come.
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StateService.GameObjectives.hasLost, 1500, 1f ) );
            // The loss comes when the penalty equals the limit from GetReputationPenaltyToLoose.
            Assert.Equal( Serviceable.ReputationService.GetReputationPenaltyToLoose(), Serviceable.ReputationService.ReputationPenalty.Value );
            Assert.False( Serviceable.StateService.GameObjectives.hasWon );
            EngineLoop.Run( 80 );
            Assert.True( Serviceable.TimeScaleService.IsPaused() );
        }
    }
}
