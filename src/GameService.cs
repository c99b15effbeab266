using System;
using UniRx;

namespace Rendania
{
    public abstract class GameService : Service, IGameService
    {
        /// <summary>
        /// Calls back every interval, for as long as the service lives.
        /// </summary>
        protected void SetUpSlowUpdate( Action callback, float interval, bool ignoreTimeScale ) =>
            RXService.Interval( interval, ignoreTimeScale ).Subscribe( callback ).AddTo( destroyDisposables );

        /// <summary>
        /// Calls back once every game service has loaded.
        /// </summary>
        protected void AddServicesLoadingCallback( Action callback ) => GameServices.AddLoadingCallback( callback );
    }
}
