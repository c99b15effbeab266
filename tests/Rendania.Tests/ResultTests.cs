using System.Linq;
using Rendania.Model;
using Rendania.View;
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
            Serviceable.StorageService.Store( new Good( "Berries", 60 ), StorageOperationType.Production );

            Assert.True( EngineLoop.RunUntil( () => Serviceable.StateService.GameObjectives.hasWon, 600, 1f ) );
            EngineLoop.Run( 80 );
        }

        static string[] Texts<T>() where T : Component =>
            Object.FindObjectsOfType<T>().SelectMany( v => v.GetComponentsInChildren<TMP_Text>() ).Select( t => t.text ).ToArray();

        [Fact]
        public void AGameWonByResolveShowsItsScoreAndTheCycleGoalsItReached() // J23, J21
        {
            TestHost.Start();
            WinByResolve();

            Assert.True( Serviceable.TimeScaleService.IsPaused() );
            Assert.Contains( "Score: 400", Texts<GameScorePanel>() );
            Assert.True( Serviceable.WorldStateService.Cycle.activeCycleGoals.Single( g => g.model == "ResolveReputation" ).completed );
            Assert.Single( Object.FindObjectsOfType<GoalProgressionSlot>() );
            EngineLoop.PointerEnter( Object.FindObjectOfType<GoalProgressionSlot>().gameObject );
            Assert.Contains( "Deed", Texts<ModelTooltip>() );

            EngineLoop.Click( GameObject.Find( "MenuButton" ) );
            Assert.True( EngineLoop.RunUntil( () => GameObject.Find( "Credits" ) != null, 10 ) );
            Assert.True( Serviceable.MetaStateService.Credits.sealCreditsShown );
        }
    
        [Fact]
        public void TheGameIsLostOnceTheVillagersWhoLeftBringThePenaltyToTheBiomesLimit()
        {
            TestHost.Start();
            foreach ( var race in Serviceable.Settings.Races )
                for ( var i = 0; i < 10; i++ )
                    Serviceable.VillagersService.SpawnNewVillager( race );

            Assert.True( EngineLoop.RunUntil( () => Serviceable.StateService.GameObjectives.hasLost, 1500, 1f ) );
            Assert.Equal( Serviceable.ReputationService.GetReputationPenaltyToLoose(), Serviceable.ReputationService.ReputationPenalty.Value );
            Assert.False( Serviceable.StateService.GameObjectives.hasWon );
            EngineLoop.Run( 80 );
            Assert.True( Serviceable.TimeScaleService.IsPaused() );
        }
    }
}
