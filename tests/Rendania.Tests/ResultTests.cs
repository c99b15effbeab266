using System.Linq;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.View.HUD.Result;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class ResultTests
    {
        static string[] Texts<T>() where T : Component =>
            Object.FindObjectsOfType<T>().SelectMany( v => v.GetComponentsInChildren<TMP_Text>() ).Select( t => t.text ).ToArray();

        [Fact]
        public void AWonGameShowsItsScoreGoalsAndMetaProgression() // J23
        {
            TestHost.Start();
            Serviceable.StateService.Conditions.difficulty = "Veteran";
            Serviceable.WorldStateService.Cycle.activeCycleGoals.Add( new GoalState { model = "NoDeaths", amount = 1 } );
            Serviceable.MetaStateService.Rewards.rewardsToGrant.Add( "FarmingRate" );

            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 20 );
            EngineLoop.Run( 80 );

            Assert.True( Serviceable.TimeScaleService.IsPaused() );
            Assert.Contains( "Score: 615", Texts<GameScorePanel>() );
            Assert.Contains( "150", Texts<ScoreSlot>() );
            Assert.Single( Object.FindObjectsOfType<GoalProgressionSlot>() );
            Assert.Single( Object.FindObjectsOfType<MetaRewardProgressionSlot>() );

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
