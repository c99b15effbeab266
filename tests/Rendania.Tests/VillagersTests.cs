/*
 * Tests villager professions: whom a workshop picks by default, how professions are set and
 * released, and how killing villagers counts deaths. The second test works through the UI. A click
 * on the workshop opens its panel, the race HUD slot picks humans, and clicks on a worker slot
 * assign a villager and release him. Both tests spawn one human near the workshop at x 2 and one
 * far away at x 25.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class VillagersTests
    {
        [Fact]
        public void VillagersTakeAndLeaveProfessionsAndDie() // J25
        {
            TestHost.Start();
            var villagers = (VillagersService)Serviceable.VillagersService;
            var human = Serviceable.Settings.GetRace( "Human" );
            var near = villagers.SpawnNewVillager( human, new Vector3( 2f, 0f, 0f ), Quaternion.identity );
            var far = villagers.SpawnNewVillager( human, new Vector3( 25f, 0f, 0f ), Quaternion.identity );
            var workshop = (Workshop)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Workshop" ), new Vector2Int( 2, 2 ) );
            Assert.Equal( 2, villagers.VillagerCount );

            // The default pick is the nearest free villager of the race.
            Assert.Same( near, villagers.GetDefaultProfessionVillager( "Human", workshop ) );
            villagers.SetProfession( near, "Crafter", workshop, 0 );
            // A second assignment to the taken workplace 0 does not go through: the crafter count
            // stays 1 and far stays free, so far becomes the default pick.
            villagers.SetProfession( far, "Crafter", workshop, 0 );
            Assert.Equal( "Crafter", near.Profession );
            Assert.Equal( 1, villagers.GetProfessionCount( "Crafter" ) );
            Assert.Same( far, villagers.GetDefaultProfessionVillager( "Human", workshop ) );

            // Releasing near frees workplace 0 again.
            villagers.ReleaseFromProfession( near );
            Assert.False( workshop.IsWorkplaceReserved( 0 ) );
            // Killing 2 humans removes both and counts 2 deaths.
            villagers.KillVillagers( "Human", 2, VillagerLossType.Death, "Death_Reason" );
            Assert.Equal( 0, villagers.VillagerCount );
            Assert.Equal( 2, Serviceable.StateService.Stats.deadVillagers );
        }

        [Fact]
        public void ASlotClickGivesTheNearestFreeVillagerOfThePickedRaceAndASecondClickReleasesHim() // J25
        {
            TestHost.Start();
            var villagers = (VillagersService)Serviceable.VillagersService;
            var human = Serviceable.Settings.GetRace( "Human" );
            // The far villager is spawned first here, so the pick of near shows that distance
            // decides, not spawn order.
            villagers.SpawnNewVillager( human, new Vector3( 25f, 0f, 0f ), Quaternion.identity );
            var near = villagers.SpawnNewVillager( human, new Vector3( 2f, 0f, 0f ), Quaternion.identity );
            var workshop = (Workshop)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Workshop" ), new Vector2Int( 2, 2 ) );

            EngineLoop.MoveMouse( GameController.Instance.MainCamera.WorldToScreenPoint( workshop.Center ) );
            EngineLoop.Step();
            EngineLoop.Press( "leftButton" );
            EngineLoop.Run( 4 );
            EngineLoop.Click( Object.FindObjectsOfType<RacesHUDSlot>().First( s => s.GetRaceModel() == human ).transform.Find( "RaceIcon" ).gameObject );
            // The second worker slot stands for workplace 1.
            var slot = Object.FindObjectsOfType<BuildingWorkerSlot>()[1].gameObject;
            EngineLoop.Click( slot );
            Assert.Equal( "Crafter", near.Profession );
            // Workers holds a villager id per workplace, with 0 for an empty one; near went to the
            // second place.
            Assert.Equal( new[] { 0, near.Id }, workshop.Workers );

            EngineLoop.Click( slot );
            // A release gives the villager back the default profession.
            Assert.Equal( Serviceable.Settings.DefaultProfession.Name, near.Profession );
            Assert.False( workshop.IsWorkplaceReserved( 1 ) );
        }
    }
}
