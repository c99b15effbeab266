/*
 * Applies and removes effect models on started games and checks the rules each one changes: rates,
 * storage capacity, pause blocking, timed goods, hooks on reputation, seasons, engines and
 * corruption, building perks, extra glades, sacrifices, crafting, relic rewards and camera focus.
 * Save and load checks show that early biome effects are not applied twice and that hook progress
 * carries over. The helpers build completed buildings, either offset from the first storage or at
 * fixed fields, and hire villagers into a profession at a workplace.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class EffectsTests
    {
        static EffectModel Effect( string name ) => Serviceable.Settings.GetEffect( name );

        /// <summary>
        /// Current wood in storage. Tests read it before and after an action and compare the
        /// difference.
        /// </summary>
        static int Wood => Serviceable.StorageService.GetAmount( "Wood" );

        /// <summary>
        /// Offsets are relative to the first storage's field, so layouts follow wherever the map
        /// put that storage.
        /// </summary>
        static Building Build( string model, int x, int y ) =>
            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( model ), Serviceable.BuildingsService.Storages.Values.First().Field + new Vector2Int( x, y ) );

        static Villager Hire( string profession, Building workplace )
        {
            var villager = Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            ( (VillagersService)Serviceable.VillagersService ).SetProfession( villager, profession, (ProductionBuilding)workplace, 0 );
            return villager;
        }

        /// <summary>
        /// Workshops built by this helper stand on row y 2 at the given x.
        /// </summary>
        static Workshop BuildWorkshop( int x ) => (Workshop)new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Workshop" ), new Vector2Int( x, 2 ) );

        // J18
        [Fact]
        public void EachKindOfEffectChangesWhatItNamesAndItsRemovalTakesItBack()
        {
            TestHost.Start();
            var effects = (EffectsService)Serviceable.EffectsService;
            var wood = Wood;
            var names = new[] { "Builders", "SlowFuel", "BiggerStorages", "WoodCrate", "WoodPerMinute", "QuietEngines" };
            foreach ( var name in names )
                Effect( name ).Apply();

            // All six effects are applied together. Each getter is checked against its changed
            // value here and against its neutral value after removal.
            Assert.Equal( 1.5f, effects.GetConstructionRate() );
            Assert.True( effects.IsPauseBlocked() );
            Assert.Equal( 0.1f, effects.GetFuelRate() );
            Assert.Equal( 5, effects.GetBuildingStorageCapacity( "MainStorage" ) );
            Assert.Equal( 0.5f, effects.GetEnginesBlightRate() );
            EngineLoop.Run( 61, 1f );
            // Running the loop lets the timed effects add wood, 13 in total here.
            Assert.Equal( wood + 10 + 3, Wood );

            foreach ( var name in names )
                Effect( name ).Remove();

            Assert.Equal( 1f, effects.GetConstructionRate() );
            Assert.False( effects.IsPauseBlocked() );
            Assert.Equal( 1f, effects.GetFuelRate() );
            Assert.Equal( 0, effects.GetBuildingStorageCapacity( "MainStorage" ) );
            Assert.Equal( 1f, effects.GetEnginesBlightRate() );
            Assert.Empty( Serviceable.StateService.Effects.goodsPerMin );
            Assert.False( Serviceable.PerksService.HasPerk( Effect( "Builders" ) ) );
            // After removal the total is still up by 13, so removal does not take back goods
            // already given.
            Assert.Equal( wood + 13, Wood );
        }

        // J18
        [Fact]
        public void ANewGameGetsItsBiomeAndDifficultyEffectsOnceAndALoadedGameKeepsThem()
        {
            TestHost.Start();
            // A new game starts with planting and harvesting speed at 1.25. The loaded game keeps
            // 1.25 and does not stack it again.
            Assert.Equal( 1.25f, Serviceable.StateService.Effects.plantingSpeed );
            Assert.Equal( 1.25f, Serviceable.StateService.Effects.harvestingSpeed );

            Serviceable.StateService.SaveState();
            TestHost.Start( TestHost.DataFolder );
            Assert.Equal( 1.25f, Serviceable.StateService.Effects.plantingSpeed );
            Assert.Equal( 1.25f, Serviceable.StateService.Effects.harvestingSpeed );
        }

        // J19
        [Fact]
        public void HooksFireTheirEffectsOnTheirEventsAndRemovalHooksEndTheEffect()
        {
            TestHost.Start();
            var effects = Serviceable.StateService.Effects;
            var calendar = Serviceable.CalendarService;
            var wood = Wood;
            Effect( "ClearanceBuilders" ).Apply();
            Effect( "ReputationWood" ).Apply();
            EngineLoop.Step();

            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 2f );
            // ReputationWood fires on resolve reputation: 2 points add 20 wood, which is 10 per
            // point.
            Assert.Equal( wood + 20, Wood );

            // ClearanceBuilders raises construction speed to 1.5 only while the season is
            // Clearance, and it is back to 1 in Storm.
            Assert.True( EngineLoop.RunUntil( () => calendar.Season == Season.Clearance, 200, 1f ) );
            Assert.Equal( 1.5f, effects.constructionSpeed );
            Assert.True( EngineLoop.RunUntil( () => calendar.Season == Season.Storm, 200, 1f ) );
            Assert.Equal( 1f, effects.constructionSpeed );

            Assert.True( EngineLoop.RunUntil( () => calendar.Year == 2, 200, 1f ) );
            EngineLoop.Step();
            // Once year 2 begins, ReputationWood is gone, so one more point of reputation adds no
            // wood.
            Assert.False( Serviceable.PerksService.HasPerk( Effect( "ReputationWood" ) ) );
            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 1f );
            Assert.Equal( wood + 20, Wood );
        }

        // J19
        [Fact]
        public void ALoadedGameGoesOnWithTheProgressOfItsHooks()
        {
            TestHost.Start();
            EngineLoop.Run( 10 ); // the new game's first save
            var wood = Wood;
            Effect( "ReputationWood" ).Apply();
            EngineLoop.Step();
            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 0.5f );
            Serviceable.StateService.SaveState();

            TestHost.Start( TestHost.DataFolder );
            EngineLoop.Step();
            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 0.5f );
            // Half a point before the save and half after it add 10 wood together, so the hook's
            // progress toward a full point survived the load.
            Assert.Equal( wood + 10, Wood );
        }

        // J18
        [Fact]
        public void BuildingPerksReachTheWorkshopsBuiltBeforeAndAfter()
        {
            TestHost.Start();
            var before = BuildWorkshop( 2 );
            Effect( "TidyWorkshops" ).Apply();
            var after = BuildWorkshop( 6 );
            // The perk reaches both a workshop built before the effect and one built after it.
            Assert.Equal( new[] { "Tidy" }, before.state.perks );
            Assert.Equal( new[] { "Tidy" }, after.state.perks );

            Effect( "TidyWorkshops" ).Remove();
            Assert.Empty( before.state.perks );
            Assert.Empty( after.state.perks );
        }

        // J19
        [Fact]
        public void EnginesAndCorruptionHooksFireOnTheirCountsAndRevertWhenTheyFall()
        {
            TestHost.Start();
            var effects = Serviceable.StateService.Effects;
            Effect( "BlightBuilders" ).Apply();
            EngineLoop.Step();

            var workshop = BuildWorkshop( 2 );
            workshop.state.rainpunkUnlocked = true;
            // With engines unlocked and two engines at level 1, the speed is 1.5. Setting the
            // first engine to 0 brings it back to 1.
            workshop.state.enginesLevels.AddRange( new[] { 1, 1 } );
            EngineLoop.Run( 2, 1f );
            Assert.Equal( 1.5f, effects.constructionSpeed );
            workshop.state.enginesLevels[0] = 0;
            EngineLoop.Run( 2, 1f );
            Assert.Equal( 1f, effects.constructionSpeed );

            // Each cyst corrupts 6 % of the hearth a minute
            for ( var i = 0; i < 4; i++ )
                workshop.GetBuildingBlight().SpawnCyst();
            // Four cysts lift the speed to 2, and cutting the cysts to one brings it back to 1.
            EngineLoop.Run( 2, 0.1f );
            Assert.Equal( 2f, effects.constructionSpeed );
            workshop.state.cysts = 1;
            EngineLoop.Run( 2, 0.1f );
            Assert.Equal( 1f, effects.constructionSpeed );
        }

        // J18
        [Fact]
        public void EffectsThatTheRulesReadChangeTheGameUntilRemoved()
        {
            TestHost.Start();
            // A new game whose biome applies the extra glades at its start has them
            Assert.DoesNotContain( Serviceable.GladesService.Glades, g => g.dangerLevel == DangerLevel.Forbidden );
            var biome = Serviceable.Biome;
            // The biome's early effects are extended and the game is loaded again, so the longer
            // list is applied at the start. WaitForGame returns once the game is up.
            biome.earlyEffects = biome.earlyEffects.Append( Effect( "ExtraGlade" ) ).ToArray();
            MainController.Instance.LoadGame().Forget();
            TestHost.WaitForGame();
            Assert.Contains( Serviceable.GladesService.Glades, g => g.dangerLevel == DangerLevel.Forbidden );

            // Sacrifices: stacks up to the recipe's level and the effects' bonus; a good a stack every 10 s, every 20 s
            // while they last longer
            var hearth = Serviceable.BuildingsService.Hearths.Values.First();
            var sacrifice = hearth.model.sacrificeRecipes[0];
            var wood = Wood;
            hearth.SetSacrificeStacks( sacrifice, 5 );
            EngineLoop.Step();
            // Asking for 5 stacks gives only 2. That also gives 2 ConstructionRate stacks and
            // costs 2 wood at once.
            Assert.Equal( ( 2, 2, wood - 2 ), ( hearth.GetSacrificeStacks( sacrifice ), Serviceable.PerksService.GetStacks( "ConstructionRate" ), Wood ) );
            Effect( "SacrificeStacks" ).Apply();
            hearth.SetSacrificeStacks( sacrifice, 5 );
            // With SacrificeStacks the same request gives 3, and after removal the count drops
            // back to 2.
            Assert.Equal( 3, hearth.GetSacrificeStacks( sacrifice ) );
            Effect( "SacrificeStacks" ).Remove();
            Assert.Equal( 2, hearth.GetSacrificeStacks( sacrifice ) );
            Effect( "LongSacrifices" ).Apply();
            EngineLoop.Run( 11, 1f );
            // From wood - 2, another 2 are taken within 11 steps. The next 15 steps take nothing
            // while LongSacrifices lasts, and after removal 16 steps take 4 more.
            Assert.Equal( wood - 4, Wood );
            EngineLoop.Run( 15, 1f );
            Assert.Equal( wood - 4, Wood );
            Effect( "LongSacrifices" ).Remove();
            EngineLoop.Run( 16, 1f );
            Assert.Equal( wood - 8, Wood );
            // Stacks are reset to 0 so the sacrifice stops taking wood before the crafting checks.
            hearth.SetSacrificeStacks( sacrifice, 0 );

            // A crafter works twice as fast, and its first cycle yields nothing
            Serviceable.StorageService.Store( new Good( "Wood", 20 ), StorageOperationType.Production );
            var workshop = (Workshop)Build( "Workshop", -7, -4 );
            var crafter = Hire( "Crafter", workshop ).Id;
            Effect( "CrafterSpeed" ).Apply();
            Effect( "NoProduction" ).Apply();
            Assert.True( EngineLoop.RunUntil( () => workshop.GetProductionFor( crafter )?.startTime >= 0f, 3000, 0.1f ) );
            var first = workshop.GetProductionFor( crafter );
            // Under CrafterSpeed the first production lasts 5. Removing the effect leaves that
            // running production as it is.
            Assert.Equal( 5f, first.duration );
            Effect( "CrafterSpeed" ).Remove();
            Assert.True( EngineLoop.RunUntil( () => !workshop.state.productions.Contains( first ), 3000, 0.1f ) );
            // NoProduction makes the first cycle end without any planks.
            Assert.Equal( 0, Serviceable.StatsService.GetProducedAmount( "Planks" ) );
            Effect( "NoProduction" ).Remove();
            Assert.True( EngineLoop.RunUntil( () => workshop.GetProductionFor( crafter )?.startTime >= 0f, 3000, 0.1f ) );
            // Once both effects are gone, the next production lasts 10 and yields one plank.
            Assert.Equal( 10f, workshop.GetProductionFor( crafter ).duration );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StatsService.GetProducedAmount( "Planks" ) == 1, 3000, 0.1f ) );

            // A relic gives its rewards twice
            var amber = Serviceable.StorageService.GetAmount( "Amber" );
            Effect( "RelicRewards" ).Apply();
            Hire( "Scout", Build( "Relic", -3, 4 ) );
            // With RelicRewards the scouted relic gives 4 amber. After removal the second relic
            // adds 2 more, and 100 further steps add none.
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StorageService.GetAmount( "Amber" ) == amber + 4, 3000, 0.1f ) );
            Effect( "RelicRewards" ).Remove();
            Hire( "Scout", Build( "Relic", 1, 4 ) );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StorageService.GetAmount( "Amber" ) == amber + 6, 3000, 0.1f ) );
            EngineLoop.Run( 100, 0.1f );
            Assert.Equal( amber + 6, Serviceable.StorageService.GetAmount( "Amber" ) );

            // A news of a field moves the camera over it
            Serviceable.GameBlackboardService.OnFocusRequested.OnNext( new Vector2Int( 3, 5 ) );
            // Focusing field (3,5) moves the camera rig to that field's centre, (3.5, 0, 5.5).
            Assert.Equal( new Vector3( 3.5f, 0f, 5.5f ), GameController.Instance.CameraController.transform.parent.position );
            Assert.Empty( EngineLoop.Errors );
        }
    }
}
