/*
 * Checks that run statistics count events from the game blackboard and produced goods, and that
 * finishing a game is counted in the meta state's statistics.
 */
using Rendania.Model;
using Xunit;

namespace Rendania.Tests
{
    public class StatsTests
    {
        [Fact]
        public void RunStatsCountWhatHappensInTheGame() // J16
        {
            TestHost.Start();
            var blackboard = Serviceable.GameBlackboardService;
            var stats = Serviceable.StatsService;

            // The stats count these blackboard events without any direct call to the stats
            // service.
            blackboard.OnBlightCystSpawned.OnNext();
            blackboard.OnBlightCystSpawned.OnNext();
            blackboard.OnHearthCorrupted.OnNext();
            // Two production entries of the same good add up to an amount of 5 (3 + 2) while
            // counting as 2 production cycles.
            stats.GoodProduced( new Good( "Wood", 3 ) );
            stats.GoodProduced( new Good( "Wood", 2 ) );
            stats.GameFinished( true );

            Assert.Equal( 2, Serviceable.StateService.Stats.cystsSpawned );
            Assert.Equal( 1, Serviceable.StateService.Stats.hearthCorruptedAmount );
            Assert.Equal( 5, stats.GetProducedAmount( "Wood" ) );
            Assert.Equal( 2, stats.GetProducedCycles( "Wood" ) );
            Assert.Equal( 1, Serviceable.MetaStateService.Stats.gamesFinished );
        }
    }
}
