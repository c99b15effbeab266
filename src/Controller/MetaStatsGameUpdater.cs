using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Controller
{
    // Carries the game in progress into the meta statistics: the time played and the games finished
    public class MetaStatsGameUpdater : Serviceable
    {
        MetaStats Stats => MetaStateService.Stats;

        public void Init( CompositeDisposable disposables ) =>
            RXService.EveryUpdate().Subscribe( _ => Stats.timeSpentInGame += Time.unscaledDeltaTime ).AddTo( disposables );

        public void GameFinished( bool hasWon ) => Stats.gamesFinished++;
    }
}
