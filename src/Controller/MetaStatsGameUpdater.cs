using Rendania.Model.State;
using UniRx;

namespace Rendania.Controller
{
    /// <summary>
    /// Carries the game in progress into the meta statistics: the games finished. MetaTimeController counts
    /// the time played.
    /// </summary>
    public class MetaStatsGameUpdater : Serviceable
    {
        MetaStats Stats => MetaStateService.Stats;

        public void Init(CompositeDisposable disposables)
        {
        }

        public void GameFinished(bool hasWon) => Stats.gamesFinished++;
    }
}
