using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    public interface IGameSealService : IService
    {
        Subject<SealKitState> OnKitCompleted { get; }

        bool IsSealedBiome();
        WorldSealModel GetCurrentWorldSeal();
        bool IsSealCompleted();
        void CompletePart( SealKitState state, SealKitModel model, int index );
    }
}
