using System;
using Rendania.MapObjects;
using UniRx;

namespace Rendania.Services
{
    public interface IDepositsService : IService
    {
        IObservable<ResourceDeposit> OnDepositRemovalRequested { get; }
        IObservable<ResourceDeposit> OnChargeUsed { get; }

        void RequestRemoval( ResourceDeposit deposit );
    }

    // The deposits of the map, mined charge by charge until they are removed
    public class DepositsService : GameService, IDepositsService
    {
        readonly Subject<ResourceDeposit> onDepositRemovalRequested = new Subject<ResourceDeposit>();
        readonly Subject<ResourceDeposit> onChargeUsed = new Subject<ResourceDeposit>();

        public IObservable<ResourceDeposit> OnDepositRemovalRequested => onDepositRemovalRequested;
        public IObservable<ResourceDeposit> OnChargeUsed => onChargeUsed;

        /// <summary>
        /// A deposit with nothing left asks to leave the map.
        /// </summary>
        public void RequestRemoval( ResourceDeposit deposit ) => onDepositRemovalRequested.OnNext( deposit );
    }
}
