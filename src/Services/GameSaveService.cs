using UniRx;

namespace Rendania.Services
{
    public interface IGameSaveService : IService
    {
        ReactiveProperty<bool> IsSaving { get; }
    }

    public class GameSaveService : MetaService, IGameSaveService
    {
        public ReactiveProperty<bool> IsSaving { get; } = new ReactiveProperty<bool>( false );
    }
}
