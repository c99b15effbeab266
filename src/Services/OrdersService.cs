using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using UniRx;

namespace Rendania.Services
{
    public interface IOrdersService : IService
    {
        Dictionary<int, OrderState> Orders { get; }

        IObservable<OrderState> OnOrderStarted { get; }
        IObservable<OrderState> OnOrderCompleted { get; }

        bool WasAnyOrderStarted();
        bool IsAnyOrderUnseen();
        int CountCompletedOrders();
        int CountSuccessfullyCompletedOrders();
        void CompleteExternalOrder( OrderState order, OrderModel model, string ownerModel, StorageOperationType type );
        void CancelExternalOrder( OrderState order );
    }

    // The orders of the game in progress, by id: its own and those that buildings such as the seal
    // start
    public class OrdersService : GameService, IOrdersService
    {
        readonly Subject<OrderState> onOrderStarted = new Subject<OrderState>();
        readonly Subject<OrderState> onOrderCompleted = new Subject<OrderState>();

        public Dictionary<int, OrderState> Orders { get; } = new Dictionary<int, OrderState>();
        public IObservable<OrderState> OnOrderStarted => onOrderStarted;
        public IObservable<OrderState> OnOrderCompleted => onOrderCompleted;

        protected override IService[] GetDependencies() => new IService[] { GameBlackboardService };

        protected override UniTask OnLoading()
        {
            GameBlackboardService.OnExternalOrderStarted.Subscribe( StartExternalOrder ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        public bool WasAnyOrderStarted() => Orders.Values.Any( o => o.started );

        public bool IsAnyOrderUnseen() => Orders.Values.Any( o => o.started && !o.seen );

        public int CountCompletedOrders() => Orders.Values.Count( o => o.completed );

        public int CountSuccessfullyCompletedOrders() => Orders.Values.Count( o => o.completed && !o.isFailed );

        void StartExternalOrder( OrderState order )
        {
            order.started = true;
            order.startTime = GameTime;
            Orders[order.id] = order;
            onOrderStarted.OnNext( order );
        }

        /// <summary>
        /// The objectives of the order's set complete with the owner's goods, then the rewards follow:
        /// the set's own where it overrides them, else the order's.
        /// </summary>
        public void CompleteExternalOrder( OrderState order, OrderModel model, string ownerModel, StorageOperationType type )
        {
            var set = model.logicsSets[order.setIndex];
            foreach ( var logic in set.logics )
                logic.Complete( order, type, ownerModel );

            order.completed = true;
            order.completedTime = GameTime;
            foreach ( var reward in set.overrideRewards ? set.rewards : model.rewards )
                reward.Apply( EffectContextType.Order, model.Name, order.id );
            onOrderCompleted.OnNext( order );
        }

        public void CancelExternalOrder( OrderState order ) => Orders.Remove( order.id );
    }
}
