/*
 * Checks villager needs and resolve as the simulated game runs. Revealing a race applies its
 * reveal effect once, and reputation then grows until hunger drops resolve below the reputation
 * threshold. Unmet needs finally drive the villagers away with a reputation penalty. Other facts
 * check meals and racial housing, the speed perk, and moves between houses as capacity changes.
 * Every fact advances the game with fixed steps, so the timings in its assertions depend on those
 * step sizes.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class NeedsTests
    {
        [Fact]
        public void ResolveGivesReputationUntilHungerTakesItBelowTheThresholdThenTheVillagersLeave() // J26
        {
            TestHost.Start();
            var human = Serviceable.Settings.GetRace( "Human" );
            // The first villager of a race reveals it and its HUD slot, with its reveal effect once the meta
            // progression has unlocked that
            Serviceable.Settings.GetMetaReward( "HumanRevealEffect" ).Consume();
            var planting = Serviceable.StateService.Effects.plantingSpeed;
            Assert.Empty( Serviceable.RacesService.GetRevealedRaces() );
            Assert.DoesNotContain( human, Object.FindObjectsOfType<RacesHUDSlot>().Select( s => s.GetRaceModel() ) );
            Serviceable.VillagersService.SpawnNewVillager( human );
            Serviceable.VillagersService.SpawnNewVillager( human );
            Assert.Equal( new[] { "Human" }, Serviceable.RacesService.GetRevealedRaces() );
            Assert.Contains( human, Object.FindObjectsOfType<RacesHUDSlot>().Select( s => s.GetRaceModel() ) );
            // Two Humans are spawned yet planting speed rises by 0.25 once, so the reveal effect
            // applies only for the first villager of the race.
            Assert.Equal( planting + 0.25f, Serviceable.StateService.Effects.plantingSpeed );
            var resolve = Serviceable.ResolveService;
            var reputation = Serviceable.ReputationService.Reputation;
            EngineLoop.Run( 100, 1f );
            Assert.True( reputation.Value > 1f );

            // Resolve must fall below the race's reputation threshold within 300 one-second steps;
            // from then on, 30 more seconds must add no reputation.
            Assert.True( EngineLoop.RunUntil( () => resolve.GetRoundedResolveFor( "Human" ) < resolve.GetMinResolveForReputation( "Human" ), 300, 1f ) );
            var gained = reputation.Value;
            EngineLoop.Run( 30, 1f );
            Assert.Equal( gained, reputation.Value );

            // Both villagers must leave within 300 seconds, counting 2 leavers and a reputation
            // penalty of 2.
            Assert.True( EngineLoop.RunUntil( () => Serviceable.VillagersService.VillagerCount == 0, 300, 1f ) );
            Assert.Equal( 2, Serviceable.StateService.Stats.leftVillagers );
            Assert.Equal( 2f, Serviceable.ReputationService.ReputationPenalty.Value );
        }

        [Fact]
        public void OnItsBreakAVillagerEatsAndARaceHouseMeetsItsHousingNeed()
        {
            TestHost.Start();
            var settings = Serviceable.Settings;
            var villager = Serviceable.VillagersService.SpawnNewVillager( settings.GetRace( "Human" ) );
            var thoughts = new VillagerThoughtGenerator();
            Assert.Equal( "All is well.", thoughts.GetThought( villager ) );

            // 700 steps of 0.1 seconds, 70 seconds of game time, leave the villager hungry and
            // homeless with a resolve impact of -7 and a changed thought.
            EngineLoop.Run( 700, 0.1f );
            var hunger = settings.GetResolveEffect( "Hunger" );
            var homeless = settings.GetResolveEffect( "Homeless" );
            Assert.True( villager.IsImpactedBy( hunger ) && villager.IsImpactedBy( homeless ) );
            Assert.Equal( -7, villager.GetResolveImpact() );
            Assert.NotEqual( "All is well.", thoughts.GetThought( villager ) );

            // With 3 berries stored and a Cottage built, the villager eats one, leaving 2, and
            // moves into the house, which meets its racial housing need.
            Serviceable.StorageService.Store( new Good( "Berries", 3 ), StorageOperationType.Production );
            var house = new BuildingCreator().CreateCompletedBuilding( settings.GetBuilding( "Cottage" ), new Vector2Int( 14, 14 ) );
            EngineLoop.Run( 700, 0.1f );
            Assert.False( villager.IsImpactedBy( hunger ) || villager.IsImpactedBy( homeless ) );
            Assert.True( villager.IsImpactedBy( settings.GetResolveEffect( "RacialHousing" ) ) );
            Assert.Equal( 2, Serviceable.StorageService.GetAmount( "Berries" ) );
            Assert.Same( house, villager.GetHouse() );

            var speed = Serviceable.RoadsService.GetSpeedFor( villager );
            villager.ApplyOtherPerk( settings.GetVillagerPerk( "Swift" ) );
            // The Swift perk multiplies the villager's road speed by 1.5, compared to three
            // decimal places.
            Assert.Equal( speed * 1.5f, Serviceable.RoadsService.GetSpeedFor( villager ), 3 );
        }

        [Fact]
        public void VillagerMovesToABetterHouseAndLeavesItWhenItIsCrowded()
        {
            TestHost.Start();
            var settings = Serviceable.Settings;
            var villager = Serviceable.VillagersService.SpawnNewVillager( settings.GetRace( "Human" ) );
            var shelter = new BuildingCreator().CreateCompletedBuilding( settings.GetBuilding( "Shelter" ), new Vector2Int( 14, 14 ) );
            // 310 steps of 0.1 seconds give the villager time to settle in the only house, the
            // Shelter.
            EngineLoop.Run( 310, 0.1f );
            Assert.Same( shelter, villager.GetHouse() );

            var cottage = new BuildingCreator().CreateCompletedBuilding( settings.GetBuilding( "Cottage" ), new Vector2Int( 15, 14 ) );
            EngineLoop.Run( 300, 0.1f );
            Assert.Same( cottage, villager.GetHouse() );

            ( (EffectsService)Serviceable.EffectsService ).GrantHousesCapacity( -1, (HouseModel)cottage.BuildingModel );
            EngineLoop.Run( 300, 0.1f );
            Assert.Same( shelter, villager.GetHouse() );
        }
    }
}
