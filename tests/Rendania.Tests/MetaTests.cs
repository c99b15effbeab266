/*
 * Checks the meta state that outlives single games. Values saved by one start are read by the next
 * start from the same data folder. Consuming rewards changes perks, unlocks and active rewards. At
 * a game's end each goal of the cycle progresses by the run's stats and difficulty.
 */
using System.Linq;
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

            // Restarting from the data folder that the first start wrote to must read back the
            // saved perk value.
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
            Assert.True( Serviceable.MetaConditionsService.IsUnlocked( Serviceable.Settings.GetRace( "Human" ) ) );

            // Consumes every meta reward in the settings, so each perk checked below reflects its
            // reward.
            foreach ( var reward in Serviceable.Settings.MetaRewards )
                reward.Consume();

            Assert.True( meta.Perks.tradeRoutesEnabled );
            Assert.Equal( 0.1f, meta.Perks.farmingBonusRate );
            Assert.True( Serviceable.MetaConditionsService.IsUnlocked( beaver ) );
            Assert.Equal( 2, meta.Perks.bonusPreparationPoints );
            Assert.Contains( "FarmingRate", meta.Rewards.activeRewards );

            // Consuming the Beaver unlock a second time must not add a second entry to the
            // unlocked races.
            Serviceable.Settings.GetMetaReward( "BeaverUnlock" ).Consume();
            Assert.Single( meta.Content.races );
        }

        [Fact]
        public void AtAGamesEndEachGoalOfTheNewCycleProgressesByTheRunsStats()
        {
            TestHost.Start();
            var game = Serviceable.StateService;
            game.Conditions.difficulty = "Veteran";
            game.Stats.tradeValueInAmbers = 120.4f;
            game.Stats.deadVillagers = 1;
            var goals = Serviceable.WorldStateService.Cycle.activeCycleGoals;
            var trade = goals.Single( g => g.model == "TradeGoods" );
            var noDeaths = goals.Single( g => g.model == "NoDeaths" );

            // A 120.4 trade value counts as 120 and completes the trade goal; with one dead
            // villager the no-deaths goal gains nothing.
            Serviceable.GoalsService.GameFinished( true );
            Assert.Equal( 120, trade.amount );
            Assert.True( trade.completed );
            Assert.Equal( 0, noDeaths.amount );

            game.Stats.deadVillagers = 0;
            // A run without deaths adds 1 to the no-deaths goal, which is still not enough to
            // complete it.
            Serviceable.GoalsService.GameFinished( true );
            Assert.Equal( 1, noDeaths.amount );
            Assert.False( noDeaths.completed );

            // A goal counts only games at its difficulty or above
            game.Conditions.difficulty = "Settler";
            Serviceable.GoalsService.GameFinished( true );
            Assert.Equal( 1, noDeaths.amount );
        }
    }
}
