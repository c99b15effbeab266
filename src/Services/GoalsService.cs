using Rendania.Model;
using Rendania.Model.Goals;

namespace Rendania.Services
{
    public interface IGoalsService : IService
    {
        void GameFinished( bool hasWon );
        void ReputationGained( ReputationChange change );
    }

    // Takes the goals of the current cycle through a game's end
    public class GoalsService : MetaService, IGoalsService
    {
        /// <summary>
        /// Each goal reads the finished game and moves its own progress.
        /// </summary>
        public void GameFinished( bool hasWon )
        {
            foreach ( var state in WorldStateService.Cycle.activeCycleGoals )
                Settings.GetGoal( state.model ).GameFinished( state, hasWon );
        }

        /// <summary>
        /// The goals that count reputation take each gain as it comes.
        /// </summary>
        public void ReputationGained( ReputationChange change )
        {
            foreach ( var state in WorldStateService.Cycle.activeCycleGoals )
                if ( Settings.GetGoal( state.model ) is ResolveReputationGoalModel goal )
                    goal.ReputationGained( state, change );
        }
    }
}
