using System.IO;
using UniRx;

namespace Rendania.Services
{
    public interface IGameSaveService : IService
    {
        ReactiveProperty<bool> IsSaving { get; }

        void RequestNewGame();
    }

    public class GameSaveService : MetaService, IGameSaveService
    {
        public ReactiveProperty<bool> IsSaving { get; } = new ReactiveProperty<bool>( false );

        /// <summary>
        /// The game in progress is given up: the next game starts new.
        /// </summary>
        public void RequestNewGame() => File.Delete( Rendania.Services.StateService.FilePath );
    }
}
