/*
 * A base for behaviours in the game scene. It gives static shortcuts to the game controller, the
 * game services, the biome, the prefabs and the game time, and helpers that run callbacks again
 * and again. Each shortcut is read through Serviceable at the moment of use. Each repeating
 * callback is added to this object, so it ends when the object is destroyed. A tick is skipped
 * while the object is inactive or disabled.
 */
using System;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap;
using UniRx;

namespace Rendania
{
    public abstract class GameMB : MB
    {
        public static GameController GameController => GameController.Instance;
        /// <summary>
        /// Every shortcut below forwards to Serviceable on each read, so it gives whatever
        /// Serviceable holds at that moment; this class keeps no copy.
        /// </summary>
        public static GameServices GameServices => Serviceable.GameServices;

        public static BiomeModel Biome => Serviceable.Biome;
        public static Prefabs Prefabs => Serviceable.Prefabs;

        public static IBiomeService BiomeService => Serviceable.BiomeService;
        public static IBuildingsService BuildingsService => Serviceable.BuildingsService;
        public static ICalendarService CalendarService => Serviceable.CalendarService;
        public static ICartsService CartsService => Serviceable.CartsService;
        public static IConstructionService ConstructionService => Serviceable.ConstructionService;
        public static ICornerstonesService CornerstonesService => Serviceable.CornerstonesService;
        public static IEffectsService EffectsService => Serviceable.EffectsService;
        public static IFitnessService FitnessService => Serviceable.FitnessService;
        public static IGameBlackboardService GameBlackboardService => Serviceable.GameBlackboardService;
        public static IGameInputService GameInputService => Serviceable.GameInputService;
        public static IGameSealService GameSealService => Serviceable.GameSealService;
        public static IGladesService GladesService => Serviceable.GladesService;
        public static IGoodsService GoodsService => Serviceable.GoodsService;
        public static IHUDService HUDService => Serviceable.HUDService;
        public static IMapService MapService => Serviceable.MapService;
        public static IModeService ModeService => Serviceable.ModeService;
        public static INewcomersService NewcomersService => Serviceable.NewcomersService;
        public static INewsService NewsService => Serviceable.NewsService;
        public static IOrdersService OrdersService => Serviceable.OrdersService;
        public static IRacesService RacesService => Serviceable.RacesService;
        public static IReputationService ReputationService => Serviceable.ReputationService;
        public static IResolveService ResolveService => Serviceable.ResolveService;
        public static IResourcesService ResourcesService => Serviceable.ResourcesService;
        public static IRoadsService RoadsService => Serviceable.RoadsService;
        public static IStateService StateService => Serviceable.StateService;
        public static IStatsService StatsService => Serviceable.StatsService;
        public static IStoragePrefsService StoragePrefsService => Serviceable.StoragePrefsService;
        public static IStorageService StorageService => Serviceable.StorageService;
        public static ITimeScaleService TimeScaleService => Serviceable.TimeScaleService;
        public static ITradeService TradeService => Serviceable.TradeService;
        public static ITradeRoutesService TradeRoutesService => Serviceable.TradeRoutesService;
        public static ITrendsService TrendsService => Serviceable.TrendsService;
        public static IVillagersService VillagersService => Serviceable.VillagersService;
        public static IWorkplacesService WorkplacesService => Serviceable.WorkplacesService;

        public static float GameTime => Serviceable.GameTime;

        /// <summary>
        /// The pace of slow updates, 0.5 by default. SetUpSlowUpdate reads it when it subscribes,
        /// so an override only affects subscriptions made after it applies.
        /// </summary>
        protected virtual float SlowUpdateInterval => 0.5f;

        /// <summary>
        /// Runs at once when the game services have loaded, else once they have.
        /// </summary>
        protected void CallWhenGameReady( Action callback ) => GameServices.AddLoadingCallback( callback );

        /// <summary>
        /// Runs the action every frame while the object is active, from now until it is destroyed.
        /// </summary>
        protected void SetUpUpdate( Action action, bool executeImmediately = false )
        {
            // Each call adds another subscription, so calling this twice with one action runs that
            // action twice per frame. A disabled object keeps its subscription and starts running
            // the action again when re-enabled.
            RXService.EveryUpdate().Subscribe( _ => RunWhenActive( action ) ).AddTo( this );
            // This first run skips RunWhenActive, so it happens even on an inactive object.
            if ( executeImmediately )
                action();
        }

        /// <summary>
        /// Works like SetUpUpdate but ticks at SlowUpdateInterval, and it has no immediate run.
        /// </summary>
        protected void SetUpSlowUpdate( Action action ) =>
            RXService.Interval( SlowUpdateInterval ).Subscribe( _ => RunWhenActive( action ) ).AddTo( this );

        /// <summary>
        /// Only debug builds run it.
        /// </summary>
        protected void SetUpDebugUpdate( Action action )
        {
            // IsDebugMode comes from the build data's InternalDebug flag and is checked once here.
            // When it is off, no subscription is made, so enabling it later has no effect.
            if ( IsDebugMode )
                SetUpUpdate( action );
        }

        void RunWhenActive( Action action )
        {
            // This is false when this component is disabled or the object or a parent is inactive.
            // Ticks at such times are dropped, not queued.
            if ( isActiveAndEnabled )
                action();
        }
    }
}
