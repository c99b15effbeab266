/*
 * Publishes two streams about the map's resource deposits, removal requests and used charges, each
 * backed by a private subject.
 */
using System;
using Rendania.MapObjects;
using UniRx;

namespace Rendania.Services
{
    public interface IDepositsService : IService
    {
        IObservable<ResourceDeposit> OnDepositRemovalRequested { get; }
        IObservable<ResourceDeposit> OnChargeUsed { get; }
    }

    // The events of the map's deposits
    public class DepositsService : GameService, IDepositsService
    {
        readonly Subject<ResourceDeposit> onDepositRemovalRequested = new Subject<ResourceDeposit>();
        readonly Subject<ResourceDeposit> onChargeUsed = new Subject<ResourceDeposit>();

        /// <summary>
        /// Typed as IObservable, the subjects reach outside code only as streams to subscribe to.
        /// </summary>
        public IObservable<ResourceDeposit> OnDepositRemovalRequested => onDepositRemovalRequested;
        public IObservable<ResourceDeposit> OnChargeUsed => onChargeUsed;
    }
}
