using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using Rendania.Model.State;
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
        OrderLogic[] GetLogics( OrderState order );
        void Pick( OrderState order, OrderPickState pick );
        void CompleteExternalOrder( OrderState order, OrderModel model, string ownerModel, StorageOperationType type );
        void CancelExternalOrder( OrderState order );
    }

    // The orders of the game in progress, by id, saved with it: one for each of the biome's slots, offered from
    // the slot's time with options drawn from the orders of its tier, and those that buildings such as the seal
    // start
    public class OrdersService : GameService, IOrdersService
    {
        readonly Subject<OrderState> onOrderStarted = new Subject<OrderState>();
        readonly Subject<OrderState> onOrderCompleted = new Subject<OrderState>();

        public Dictionary<int, OrderState> Orders => StateService.Orders;
        public IObservable<OrderState> OnOrderStarted => onOrderStarted;
        public IObservable<OrderState> OnOrderCompleted => onOrderCompleted;

        protected override IService[] GetDependencies() =>
            new IService[] { GameBlackboardService, StateService, BiomeService, EffectsService, TradeService, TradeRoutesService };

        protected override UniTask OnLoading()
        {
            if ( WasNotLoaded )
                CreateSlotsOrders();
            GameBlackboardService.OnExternalOrderStarted.Subscribe( StartExternalOrder ).AddTo( destroyDisposables );
            TradeService.OnTraderAssaulted.Subscribe( _ => Progress<TraderAssaultLogic>( ( l, s ) => l.OnTraderAssaulted( s ) ) ).AddTo( destroyDisposables );
            TradeRoutesService.OnRouteCollected.Subscribe( OnRouteCollected ).AddTo( destroyDisposables );
            TradeRoutesService.OnStandingLeveledUp.Subscribe( t => Progress<TradeTownStandingLeveledUpLogic>( ( l, s ) => l.StandingLeveledUp( s, t ) ) ).AddTo( destroyDisposables );
            GameBlackboardService.OnWaterUsed.Subscribe( w => Progress<WaterUsedLogic>( ( l, s ) => l.OnWaterUsed( s, w ) ) ).AddTo( destroyDisposables );
            RXService.EveryUpdate().Subscribe( _ => Update() ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        public bool WasAnyOrderStarted() => Orders.Values.Any( o => o.started );

        public bool IsAnyOrderUnseen() => Orders.Values.Any( o => o.started && !o.seen );

        public int CountCompletedOrders() => Orders.Values.Count( o => o.completed );

        public int CountSuccessfullyCompletedOrders() => Orders.Values.Count( o => o.completed && !o.isFailed );

        public OrderLogic[] GetLogics( OrderState order ) => Settings.GetOrder( order.model ).logicsSets[order.setIndex].logics;

        void CreateSlotsOrders()
        {
            foreach ( var slot in Biome.orders )
            {
                var order = new OrderState { id = StateService.GetUniqueId(), tierModel = slot.tier.Name, difficulty = slot.difficulties, startTime = slot.activeFrom };
                Orders[order.id] = order;
            }
        }

        void Update()
        {
            foreach ( var order in Orders.Values.ToList() )
                if ( !order.started && GameTime >= order.startTime && !EffectsService.AreOrdersBlocked() )
                    Offer( order );
                else if ( order.picked && order.shouldBeFailable && !order.completed )
                    CountDown( order );
            Progress<StarvingVillagersAmountLogic>( ( l, s ) => l.Update( s ) );
        }

        /// <summary>
        /// A slot waits while none of its tier's orders can be offered. A tier that is not pickable takes its one
        /// option at once. The orders offered first are timed, as many as the effects make.
        /// </summary>
        void Offer( OrderState order )
        {
            var tier = Biome.orders.First( s => s.tier.Name == order.tierModel ).tier;
            var options = DrawOptions( order, tier.pickable ? EffectsService.GetOrdersOptionsAmount( Biome.ordersOptions ) : 1 );
            if ( options.Count == 0 )
                return;

            order.picks = options;
            order.shouldBeFailable = Orders.Values.Count( o => o.shouldBeFailable ) < EffectsService.GetTimedOrdersAmount( Biome.timedOrders );
            order.started = true;
            order.startTime = GameTime;
            Log.Info( $"[Orders] Order offered: {string.Join( ", ", options.Select( o => $"{o.model} {o.setIndex}" ) )}" );
            if ( !tier.pickable )
                Pick( order, options[0] );
            onOrderStarted.OnNext( order );
        }

        /// <summary>
        /// The sets of the tier's orders that fit the slot's difficulties and can be met in this game, leaving out
        /// the orders under way.
        /// </summary>
        List<OrderPickState> DrawOptions( OrderState order, int amount ) =>
            Settings.Orders
                    .Where( m => m.tier != null && m.tier.Name == order.tierModel && !Orders.Values.Any( o => o.model == m.Name && !o.completed ) )
                    .SelectMany( m => m.logicsSets.Select( ( set, index ) => ( model: m.Name, set, index ) ) )
                    .Where( o => ( o.set.difficulty & order.difficulty ) != 0 && o.set.logics.All( l => l.CanBePicked() ) )
                    .ShuffleToNew()
                    .Take( amount )
                    .Select( o => new OrderPickState { model = o.model, setIndex = o.index } )
                    .ToList();

        /// <summary>
        /// The objectives of the picked option start from the game as it is; a timed order's time runs from now.
        /// </summary>
        public void Pick( OrderState order, OrderPickState pick )
        {
            if ( order.picked || !order.picks.Contains( pick ) )
                return;

            var set = Settings.GetOrder( pick.model ).logicsSets[pick.setIndex];
            order.model = pick.model;
            order.setIndex = pick.setIndex;
            order.difficulty = set.difficulty;
            order.picked = true;
            order.timeLeft = Biome.timedOrderTime;
            order.objectives = set.logics.Select( StartObjective ).ToArray();
            Log.Info( $"[Orders] {pick.model} {pick.setIndex} picked" );
            if ( order.objectives.All( o => o.completed ) )
                Complete( order, Settings.GetOrder( order.model ) );
        }

        ObjectiveState StartObjective( OrderLogic logic )
        {
            var state = new ObjectiveState { type = logic.Type, initTime = GameTime };
            logic.InitState( state );
            state.completed = logic.IsCompleted( state );
            return state;
        }

        void OnRouteCollected( RouteState route )
        {
            Progress<TradeRouteFinishedLogic>( ( l, s ) => l.TradeRouteFinished( s ) );
            Progress<TradeRouteFinishedWithAmountLogic>( ( l, s ) => l.TradeRouteFinished( route, s ) );
            Progress<TradeRouteWithMinValueFinishedLogic>( ( l, s ) => l.TradeRouteFinished( s, route ) );
        }

        /// <summary>
        /// The event moves on the objectives of its kind of every picked order under way; an order whose
        /// objectives are all met is completed.
        /// </summary>
        void Progress<T>( Action<T, ObjectiveState> count ) where T : OrderLogic
        {
            foreach ( var order in Orders.Values.Where( o => o.picked && !o.completed ).ToList() )
            {
                var logics = GetLogics( order );
                for ( var i = 0; i < logics.Length; i++ )
                    if ( logics[i] is T logic )
                    {
                        count( logic, order.objectives[i] );
                        order.objectives[i].completed = logic.IsCompleted( order.objectives[i] );
                    }
                if ( order.objectives.All( o => o.completed ) )
                    Complete( order, Settings.GetOrder( order.model ) );
            }
        }

        /// <summary>
        /// A timed order not met in its time fails, with no rewards.
        /// </summary>
        void CountDown( OrderState order )
        {
            order.timeLeft -= GameTimeService.DeltaTime;
            if ( order.timeLeft > 0f )
                return;

            Log.Info( $"[Orders] {order.model} failed" );
            order.isFailed = true;
            order.completed = true;
            order.completedTime = GameTime;
        }

        void StartExternalOrder( OrderState order )
        {
            order.started = true;
            order.startTime = GameTime;
            Orders[order.id] = order;
            onOrderStarted.OnNext( order );
        }

        /// <summary>
        /// The objectives of the order's set complete with the owner's goods, then the rewards follow.
        /// </summary>
        public void CompleteExternalOrder( OrderState order, OrderModel model, string ownerModel, StorageOperationType type )
        {
            foreach ( var logic in model.logicsSets[order.setIndex].logics )
                logic.Complete( order, type, ownerModel );
            Complete( order, model );
        }

        /// <summary>
        /// The set's own rewards where it overrides them, else the order's.
        /// </summary>
        void Complete( OrderState order, OrderModel model )
        {
            var set = model.logicsSets[order.setIndex];
            order.completed = true;
            order.completedTime = GameTime;
            Log.Info( $"[Orders] {model.Name} completed" );
            foreach ( var reward in set.overrideRewards ? set.rewards : model.rewards )
                reward.Apply( EffectContextType.Order, model.Name, order.id );
            onOrderCompleted.OnNext( order );
        }

        public void CancelExternalOrder( OrderState order ) => Orders.Remove( order.id );
    }
}
