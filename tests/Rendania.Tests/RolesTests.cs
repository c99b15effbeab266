/*
 * Checks villager and cart roles in a running game. Build places a completed building at an offset
 * from the first storage's field. Hire spawns a human and, when a workplace is given, sets their
 * profession there. Stored reads a good's amount in storage. The large test sets up one worker for
 * each profession plus two carts, lets the blight fighter start, saves and reloads, then waits for
 * every chain to produce and checks that the water tanks stop at capacity and refill. The other
 * tests check that a hauler carries on after a building is removed and that workplace perks
 * survive a save and load.
 */
using Rendania.Services;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Carts;
using Rendania.Model;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class RolesTests
    {
        /// <summary>
        /// Offsets are relative to the first storage's field, so each layout stays fixed against it
        /// wherever the map puts that storage.
        /// </summary>
        static Building Build( string model, int x, int y ) =>
            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( model ), Serviceable.BuildingsService.Storages.Values.First().Field + new Vector2Int( x, y ) );

        static Characters.Villagers.Villager Hire( string profession, Building workplace )
        {
            var villager = Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            // A null workplace leaves the villager without a profession, as the first hire in the
            // roles test needs.
            if ( workplace != null )
                ( (VillagersService)Serviceable.VillagersService ).SetProfession( villager, profession, (ProductionBuilding)workplace, 0 );
            return villager;
        }

        static int Stored( string good ) => Serviceable.StorageService.GetAmount( good );

        [Fact]
        public void EachRoleDoesItsTaskAndResumesAfterLoad() // J27
        {
            TestHost.Start();
            var buildings = Serviceable.BuildingsService;
            // Wood is stored for the workshops to take as ingredients; after the reload, the stats
            // check also expects PurgingFire to have been produced.
            Serviceable.StorageService.Store( new Good( "Wood", 50 ), StorageOperationType.Production );
            Serviceable.StorageService.Store( new Good( "PurgingFire", 1 ), StorageOperationType.Production );
            // This workshop is created and placed but not completed, so it starts out as a
            // construction. The wait after the reload needs the construction list to be empty.
            new BuildingCreator().CreateBuilding( Serviceable.Settings.GetBuilding( "Workshop" ) ).Place( buildings.Storages.Values.First().transform.position + new Vector3( -6f, 0f, 4f ) );
            // Only ids are kept, because the reload replaces the building objects; they are looked
            // up again afterwards.
            var served = Build( "Workshop", -3, -4 ).Id;
            Hire( null, null );
            Hire( "Hauler", buildings.Storages.Values.First() );
            Hire( "Crafter", Build( "Workshop", -7, -4 ) );
            Hire( "Miner", Build( "Mine", 1, -4 ) );
            Hire( "Gatherer", Build( "Collector", 3, 0 ) );
            Hire( "Scout", Build( "Relic", -3, 4 ) );
            var post = (ProductionBuilding)Build( "BlightPost", 1, 4 );
            Hire( "BlightFighter", post );
            var tavern = Build( "Tavern", 5, -4 );
            Hire( "Clerk", tavern );
            Hire( "Geologist", Build( "GeyserPump", 5, 3 ) );
            Hire( "Rainkeeper", Build( "RainCatcher", 6, 3 ) );
            // The far workshop stands next to a second MainStorage with a hauler cart, and it too
            // must end up holding wood.
            var far = Build( "Workshop", 16, -4 ).Id;
            Serviceable.CartsService.CreateCart( Serviceable.Settings.GetCart( "HaulerCart" ), (ProductionBuilding)Build( "MainStorage", 16, 0 ) );
            var fighter = (BlightFighterCart)Serviceable.CartsService.CreateCart( Serviceable.Settings.GetCart( "BlightFighterCart" ), post ).role;
            // Registering Storm as a cyst activator lets a cyst spawn on the served workshop,
            // which gives the blight fighter cart work.
            Serviceable.BlightService.AddCystsActivator( "Storm" );
            buildings.GetBuilding( served ).GetBuildingBlight().SpawnCyst();

            // The save is taken only once the fighter is fighting and 100 more frames have passed,
            // so the loaded game has to resume work already under way.
            Assert.True( EngineLoop.RunUntil( () => fighter.Fighting > BlightFighterCart.FightingPhase.None, 100, 0.1f ) );
            EngineLoop.Run( 100, 0.1f );
            Serviceable.StateService.SaveState();
            // Starting on the same data folder loads the save, which makes every earlier service
            // and building reference stale; that is why buildings is fetched again.
            TestHost.Start( TestHost.DataFolder );
            buildings = Serviceable.BuildingsService;

            // The loaded game has up to 5000 frames to finish every construction and to put each
            // listed good into storage.
            Assert.True( EngineLoop.RunUntil( () => buildings.Constructions.Count == 0 && Stored( "Planks" ) > 0 && Stored( "Stone" ) > 0
                && Stored( "Berries" ) > 0 && Stored( "Amber" ) > 0 && Stored( "Water" ) > 0 && Stored( "Rainwater" ) > 0, 5000, 0.1f ) );
            Assert.True( buildings.GetWorkshop( served ).state.ingredientsStorage.GetAmount( "Wood" ) > 0 );
            Assert.True( buildings.GetWorkshop( far ).state.ingredientsStorage.GetAmount( "Wood" ) > 0 );
            Assert.True( buildings.GetInstitution( tavern.Id ).storage.GetAmount( "Berries" ) > 0 );
            Assert.True( Serviceable.StatsService.GetProducedAmount( "Planks" ) > 0 );
            Assert.True( Serviceable.StatsService.GetProducedAmount( "PurgingFire" ) > 0 );
            // The cyst spawned before the save must have been cleared after the load.
            Assert.Equal( 0, buildings.GetBuilding( served ).GetBuildingBlight().GetActiveCysts() );

            var tanks = Serviceable.Settings.rainpunkConfig.tanksCapacity;
            // Storing the difference from the current amount brings each tank to exactly
            // tanksCapacity.
            Serviceable.StorageService.Store( new Good( "Water", tanks - Stored( "Water" ) ), StorageOperationType.Production );
            Serviceable.StorageService.Store( new Good( "Rainwater", tanks - Stored( "Rainwater" ) ), StorageOperationType.Production );
            EngineLoop.Run( 200, 0.1f );
            // After 200 frames to settle, both amounts are sampled and must stay the same over the
            // next 1000 frames, no more than one unit above capacity.
            var water = Stored( "Water" );
            var rainwater = Stored( "Rainwater" );
            EngineLoop.Run( 1000, 0.1f );
            Assert.Equal( water, Stored( "Water" ) );
            Assert.Equal( rainwater, Stored( "Rainwater" ) );
            Assert.True( water <= tanks + 1 && rainwater <= tanks + 1 );
            // Taking 10 of each through Rainpunk makes room, and production must then refill both
            // goods above the lowered level.
            Serviceable.StorageService.Remove( new Good( "Water", 10 ), StorageOperationType.Rainpunk );
            Serviceable.StorageService.Remove( new Good( "Rainwater", 10 ), StorageOperationType.Rainpunk );
            Assert.True( EngineLoop.RunUntil( () => Stored( "Water" ) > water - 10 && Stored( "Rainwater" ) > rainwater - 10, 1000, 0.1f ) );
            Assert.Empty( EngineLoop.Errors );
        }

        [Fact]
        public void AHaulerGoesOnWhenABuildingItUnloadedEarlierIsRemoved() // J27
        {
            TestHost.Start();
            var mine = (ProductionBuilding)Build( "Mine", 1, -4 );
            // Stone goes straight into the mine's production storage, which gives the hauler
            // something to carry to the main storage.
            mine.ProductionStorage.Store( new Good( "Stone", 5 ) );
            var villager = Hire( "Hauler", Serviceable.BuildingsService.Storages.Values.First() );
            Assert.True( EngineLoop.RunUntil( () => Stored( "Stone" ) == 5, 3000, 0.1f ) );
            var hauler = (Characters.Villagers.Hauler)villager.role;

            Serviceable.StorageService.Store( new Good( "Wood", 10 ), StorageOperationType.Production );
            // The new workshop needs wood, which gives the hauler a delivery. The mine it emptied
            // earlier is then removed, and one step later the delivery must still be in progress.
            Build( "Workshop", -3, -4 );
            Assert.True( EngineLoop.RunUntil( () => hauler.Delivery > Characters.Villagers.Hauler.DeliveryPhase.None, 1000, 0.1f ) );
            mine.Remove( false );
            EngineLoop.Step();
            Assert.NotEqual( Characters.Villagers.Hauler.DeliveryPhase.None, hauler.Delivery );
        }

        [Fact]
        public void WorkersHaveTheirWorkplacesPerksWhileTheyWorkThere()
        {
            TestHost.Start();
            EngineLoop.Run( 10 ); // the new game's first save
            var workshop = Build( "Workshop", -3, -4 );
            var crafter = Hire( "Crafter", workshop );
            // The effect is expected to raise a crafter's speed factor to 1.5 only while they work
            // there; releasing them from the profession brings it back to 1.
            Serviceable.Settings.GetEffect( "SwiftCrafters" ).Apply();
            Assert.Equal( 1.5f, crafter.GetSpeedFactor() );
            Serviceable.VillagersService.ReleaseFromProfession( crafter );
            Assert.Equal( 1f, crafter.GetSpeedFactor() );
            // A second crafter is hired at the same workshop and saved. After the reload the 1.5
            // factor must come back, and removing the effect resets it to 1.
            var id = Hire( "Crafter", workshop ).Id;

            Serviceable.StateService.SaveState();
            TestHost.Start( TestHost.DataFolder );
            var next = Serviceable.VillagersService.GetVillager( id );
            Assert.Equal( 1.5f, next.GetSpeedFactor() );
            Serviceable.Settings.GetEffect( "SwiftCrafters" ).Remove();
            Assert.Equal( 1f, next.GetSpeedFactor() );
            Assert.Empty( EngineLoop.Errors );
        }
    }
}
