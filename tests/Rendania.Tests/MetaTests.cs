using Rendania.Model;
using Xunit;

namespace Rendania.Tests
{
    public class MetaTests
    {
        // J1
        [Fact]
        public void ASecondStartReadsTheMetaStateThatTheFirstSaved()
        {
            TestHost.Start();
            Serviceable.MetaStateService.Perks.unlockedHubs = 2;
            Serviceable.MetaStateService.SaveState();

            TestHost.Start( TestHost.DataFolder );

            Assert.Equal( 2, Serviceable.MetaStateService.Perks.unlockedHubs );
        }

        // J20
        [Fact]
        public void ConsumedRewardsChangeWhatTheyNameInTheMetaState()
        {
            TestHost.Start();
            var meta = Serviceable.MetaStateService;
            var beaver = Serviceable.Settings.GetRace( "Beaver" );
            Assert.False( Serviceable.MetaConditionsService.IsUnlocked( beaver ) );

            foreach ( var reward in Serviceable.Settings.MetaRewards )
                reward.Consume();

            Assert.True( meta.Perks.tradeRoutesEnabled );
            Assert.Equal( 0.1f, meta.Perks.farmingBonusRate );
            Assert.True( Serviceable.MetaConditionsService.IsUnlocked( beaver ) );
            Assert.Equal( 2, meta.Perks.bonusPreparationPoints );
            Assert.Contains( "FarmingRate", meta.Rewards.activeRewards );
        }
    }
}
