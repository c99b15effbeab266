using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class EffectsTests
    {
        static EffectModel Effect( string name ) => Serviceable.Settings.GetEffect( name );

        static int Wood => Serviceable.StorageService.GetAmount( "Wood" );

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

            Assert.Equal( 1.5f, effects.GetConstructionRate() );
            Assert.True( effects.IsPauseBlocked() );
            Assert.Equal( 0.1f, effects.GetFuelRate() );
            Assert.Equal( 5, effects.GetBuildingStorageCapacity( "MainStorage" ) );
            Assert.Equal( 0.5f, effects.GetEnginesBlightRate() );
            EngineLoop.Run( 61, 1f );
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
            Assert.Equal( wood + 13, Wood );
        }

        // J18
        [Fact]
        public void ANewGameGetsItsBiomeAndDifficultyEffectsOnceAndALoadedGameKeepsThem()
        {
            TestHost.Start();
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
            Assert.Equal( wood + 20, Wood );

            Assert.True( EngineLoop.RunUntil( () => calendar.Season == Season.Clearance, 200, 1f ) );
            Assert.Equal( 1.5f, effects.constructionSpeed );
            Assert.True( EngineLoop.RunUntil( () => calendar.Season == Season.Storm, 200, 1f ) );
            Assert.Equal( 1f, effects.constructionSpeed );

            Assert.True( EngineLoop.RunUntil( () => calendar.Year == 2, 200, 1f ) );
            EngineLoop.Step();
            Assert.False( Serviceable.PerksService.HasPerk( Effect( "ReputationWood" ) ) );
            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 1f );
            Assert.Equal( wood + 20, Wood );
        }

        // J19
        [Fact]
        public void ALoadedGameGoesOnWithTheProgressOfItsHooks()
        {
            TestHost.Start();
            var wood = Wood;
            Effect( "ReputationWood" ).Apply();
            EngineLoop.Step();
            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 0.5f );
            Serviceable.StateService.SaveState();

            TestHost.Start( TestHost.DataFolder );
            EngineLoop.Step();
            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 0.5f );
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
            workshop.state.enginesLevels.AddRange( new[] { 1, 1 } );
            EngineLoop.Run( 2, 1f );
            Assert.Equal( 1.5f, effects.constructionSpeed );
            workshop.state.enginesLevels[0] = 0;
            EngineLoop.Run( 2, 1f );
            Assert.Equal( 1f, effects.constructionSpeed );

            // Each cyst corrupts 6 % of the hearth a minute
            for ( var i = 0; i < 4; i++ )
                workshop.GetBuildingBlight().SpawnCyst();
            EngineLoop.Run( 2, 0.1f );
            Assert.Equal( 2f, effects.constructionSpeed );
            workshop.state.cysts = 1;
            EngineLoop.Run( 2, 0.1f );
            Assert.Equal( 1f, effects.constructionSpeed );
        }
    }
}
