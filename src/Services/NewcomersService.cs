/*
 * Each frame compares the game time with the next arrival time kept in the game state; a new game
 * sets that time one interval in. When it is reached, the time moves on by one interval and the
 * configured amount plus the effects' bonus of villagers spawn, each of a random unlocked race.
 * Subscribers are then told.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using UniRx;

namespace Rendania.Services
{
    public interface INewcomersService : IService
    {
        IObservable<Unit> OnNewcomersArrival { get; }
    }

    // The villagers who come to the settlement: a group every interval, each of a race the meta progression
    // has unlocked, at the hearth
    public class NewcomersService : GameService, INewcomersService
    {
        readonly Subject<Unit> onNewcomersArrival = new Subject<Unit>();

        public IObservable<Unit> OnNewcomersArrival => onNewcomersArrival;

        NewcomersConfig Config => Settings.newcomersConfig;

        protected override IService[] GetDependencies() => new IService[] { StateService, VillagersService, ActorsService, GameTimeService };

        protected override UniTask OnLoading()
        {
            if ( WasNotLoaded )
                StateService.Gameplay.nextNewcomersTime = Config.interval;

            RXService.EveryUpdate().Subscribe( Update ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        void Update()
        {
            if ( GameTime < StateService.Gameplay.nextNewcomersTime )
                return;

            // Adding to the scheduled time rather than the current one keeps arrivals on a fixed
            // schedule; a time far behind catches up by one group per frame.
            StateService.Gameplay.nextNewcomersTime += Config.interval;
            for ( var i = 0; i < Config.amount + StateService.Effects.newcomersBonus; i++ )
                VillagersService.SpawnNewVillager( Settings.Races.Where( MetaConditionsService.IsUnlocked ).RandomElement() );
            Log.Info( "[Newcomers] New villagers arrived" );
            onNewcomersArrival.OnNext();
        }
    }
}
