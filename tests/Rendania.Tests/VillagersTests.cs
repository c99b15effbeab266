using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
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

            Assert.Same( near, villagers.GetDefaultProfessionVillager( "Human", workshop ) );
            villagers.SetProfession( near, "Crafter", workshop, 0 );
            villagers.SetProfession( far, "Crafter", workshop, 0 );
            Assert.Equal( "Crafter", near.Profession );
            Assert.Equal( 1, villagers.GetProfessionCount( "Crafter" ) );
            Assert.Same( far, villagers.GetDefaultProfessionVillager( "Human", workshop ) );

            villagers.ReleaseFromProfession( near );
            Assert.False( workshop.IsWorkplaceReserved( 0 ) );
            villagers.KillVillagers( "Human", 2, VillagerLossType.Death, "Death_Reason" );
            Assert.Equal( 0, villagers.VillagerCount );
            Assert.Equal( 2, Serviceable.StateService.Stats.deadVillagers );
        }
    }
}
