using System;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using UniRx;

namespace Rendania.Services
{
    public interface INewcomersService : IService
    {
        IObservable<Unit> OnNewcomersArrival { get; }
    }

    // The villagers who come to the settlement: the first with a new game, then a group every interval,
    // each of a race the settlement knows, at the hearth
    public class NewcomersService : GameService, INewcomersService
    {
        readonly Subject<Unit> onNewcomersArrival = new Subject<Unit>();

        public IObservable<Unit> OnNewcomersArrival => onNewcomersArrival;

        NewcomersConfig Config => Settings.newcomersConfig;

        protected override IService[] GetDependencies() => new IService[] { StateService, VillagersService, ActorsService, GameTimeService };

        protected override UniTask OnLoading()
        {
            if ( WasNotLoaded )
            {
                Spawn( Config.initialVillagers );
                StateService.Gameplay.nextNewcomersTime = Config.interval;
            }

            RXService.EveryUpdate().Subscribe( Update ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        void Update()
        {
            if ( GameTime < StateService.Gameplay.nextNewcomersTime )
                return;

            StateService.Gameplay.nextNewcomersTime += Config.interval;
            Spawn( Config.amount + StateService.Effects.newcomersBonus );
            Log.Info( "[Newcomers] New villagers arrived" );
            onNewcomersArrival.OnNext();
        }

        void Spawn( int amount )
        {
            for ( var i = 0; i < amount; i++ )
                VillagersService.SpawnNewVillager( Settings.GetRace( StateService.Gameplay.revealedRaces.RandomElement() ) );
        }
    }
}
