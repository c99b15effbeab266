namespace Rendania.Services
{
    public interface IGoalsService : IService
    {
        void GameFinished( bool hasWon );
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
    }
}
