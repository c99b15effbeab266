using System;
using UniRx;

namespace Rendania.Services
{
    public interface IReputationService : IService
    {
        IObservable<bool> OnGameResult { get; }
    }

    // The settlement's standing with the crown; the game ends when it is won or lost (true when won)
    public class ReputationService : GameService, IReputationService
    {
        readonly Subject<bool> onGameResult = new Subject<bool>();

        public IObservable<bool> OnGameResult => onGameResult;
    }
}
