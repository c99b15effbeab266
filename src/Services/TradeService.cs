/*
 * UpdateVisit runs as a slow update and drives the main visit held in the trade state. With no
 * visit, it waits until the biome's interval, scaled by the effects' rate, has passed since the
 * last departure and trade is not blocked; then it starts a visit from a random trader not yet
 * assaulted. A present visit ends once its staying time runs out. Extra visits brought by
 * buildings sit in a separate list this timer never touches. Arrivals, departures and removed
 * extra visits go out on subjects, while OnTraderAssaulted is the assault manager's own.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.WorldMap;
using UniRx;

namespace Rendania.Services
{
    public interface ITradeService : IService
    {
        IObservable<TraderVisitState> OnTraderArrived { get; }
        IObservable<TraderVisitState> OnTraderDepartured { get; }
        IObservable<TraderVisitState> OnExtraTraderRemoved { get; }
        IObservable<TraderModel> OnTraderAssaulted { get; }

        bool IsTradingBlocked();
        float GetTradeCurrencyValue();
        void TradeRouteCompleted( Good good, Good price );
        TraderVisitState GetCurrentMainVisit();
        float GetStayingTimeLeft( TraderVisitState visit );
        void AddExtraVisit( TraderModel trader, int sourceId );
        void RemoveExtraVisit( int sourceId );
    }

    // The traders that visit the settlement: one comes after another at the biome's interval, as the
    // effects change it, stays a while and leaves; an assaulted trader never comes back
    public class TradeService : GameService, ITradeService
    {
        readonly TraderAssaultManager assaultManager = new TraderAssaultManager();
        readonly Subject<TraderVisitState> onTraderArrived = new Subject<TraderVisitState>();
        readonly Subject<TraderVisitState> onTraderDepartured = new Subject<TraderVisitState>();
        readonly Subject<TraderVisitState> onExtraTraderRemoved = new Subject<TraderVisitState>();

        TradeState State => StateService.Trade;
        BiomeTradeConfig Config => Biome.trade;

        public IObservable<TraderVisitState> OnTraderArrived => onTraderArrived;
        public IObservable<TraderVisitState> OnTraderDepartured => onTraderDepartured;
        public IObservable<TraderVisitState> OnExtraTraderRemoved => onExtraTraderRemoved;
        public IObservable<TraderModel> OnTraderAssaulted => assaultManager.traderAssaultedSubject;

        /// <summary>
        /// The state, biome and effects are read from the first slow update on, so they load before
        /// this service.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[] { StateService, BiomeService, EffectsService };

        protected override UniTask OnLoading()
        {
            SetUpSlowUpdate( UpdateVisit, 1f, false );
            return base.OnLoading();
        }

        void UpdateVisit()
        {
            // Example: a departure at 200, an interval of 120 and a rate of 0.5 allow the next
            // arrival at game time 260 or later; a blocked trade only delays a start and never
            // ends a visit under way.
            if ( State.visit == null && GameTime >= State.lastDeparture + Config.visitInterval * EffectsService.GetTraderIntervalRate() && !IsTradingBlocked() )
                StartVisit();
            else if ( State.visit != null && GetStayingTimeLeft( State.visit ) <= 0f )
                EndVisit();
        }

        void StartVisit()
        {
            // Assaulted traders are left out by name; a null pick starts no visit, and the next
            // slow update tries again.
            var trader = Config.traders.Where( t => !State.assaultedTraders.Contains( t.Name ) ).RandomElement();
            if ( trader == null )
                return;

            State.visit = CreateVisit( trader );
            Log.Info( $"[Trade] {trader.Name} arrived" );
            onTraderArrived.OnNext( State.visit );
        }

        /// <summary>
        /// Goods are a shuffled copy of the merchandise cut to the amount the effects allow, and
        /// every offered effect starts as false; ToDictionary throws if two effects share a name.
        /// </summary>
        TraderVisitState CreateVisit( TraderModel trader ) => new TraderVisitState
        {
            trader = trader.Name,
            arrivalTime = GameTime,
            goods = trader.merchandise.ShuffleToNew().Take( EffectsService.GetTraderMerchsAmount( trader ) ).Select( g => g.ToGood() ).ToArray(),
            effects = trader.effects.ToDictionary( e => e.Name, _ => false )
        };

        /// <summary>
        /// A trader that a building's effect brings stays as long as the effect.
        /// </summary>
        public void AddExtraVisit( TraderModel trader, int sourceId )
        {
            var visit = CreateVisit( trader );
            visit.isExtra = true;
            visit.sourceId = sourceId;
            State.extraVisits.Add( visit );
        }

        public void RemoveExtraVisit( int sourceId )
        {
            // FindAll copies the matches into a new list, so removing from extraVisits inside the
            // loop does not disturb the iteration; with no match, nothing is sent.
            foreach ( var visit in State.extraVisits.FindAll( v => v.sourceId == sourceId ) )
            {
                State.extraVisits.Remove( visit );
                onExtraTraderRemoved.OnNext( visit );
            }
        }

        void EndVisit()
        {
            var visit = State.visit;
            // Cleared before the event, so listeners already see no main visit, and lastDeparture
            // starts the wait for the next one.
            State.visit = null;
            State.lastDeparture = GameTime;
            onTraderDepartured.OnNext( visit );
        }

        public bool IsTradingBlocked() => EffectsService.IsTradeBlocked();

        public float GetTradeCurrencyValue() => Settings.tradeCurrency.tradingSellValue;

        /// <summary>
        /// A route pays in the trade currency; its value counts as goods sold.
        /// </summary>
        public void TradeRouteCompleted( Good good, Good price ) => StatsService.TradeCompleted( price.amount * GetTradeCurrencyValue(), true );

        public TraderVisitState GetCurrentMainVisit() => State.visit;

        /// <summary>
        /// Goes negative once the stay is over: an arrival at 100 with a staying time of 60 leaves
        /// 30 at game time 130 and -10 at 170.
        /// </summary>
        public float GetStayingTimeLeft( TraderVisitState visit ) => visit.arrivalTime + Config.stayingTime - GameTime;

        public TraderAssaultResult AssaultTrader( TraderVisitState visit ) => assaultManager.AssaultTrader( Settings.GetTrader( visit.trader ), visit );
    }
}
