using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.Services
{
    public interface IGameTimeService : IService
    {
        float Time { get; }
        float DeltaTime { get; }
    }

    // The game's own clock: the scaled time that passed in the game, kept in the game state
    public class GameTimeService : GameService, IGameTimeService
    {
        public float Time => StateService.Engine.gameTime;
        public float DeltaTime { get; private set; }

        protected override IService[] GetDependencies() => new IService[] { StateService };

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( Tick ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        void Tick()
        {
            DeltaTime = UnityEngine.Time.deltaTime;
            StateService.Engine.gameTime += DeltaTime;
        }
    }
}
