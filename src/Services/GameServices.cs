/*
 * Builds, loads and tears down the game scene's services as one group. CreateServices constructs
 * each service, records it in a list and exposes most of them through typed properties; Load then
 * hands that list to a ServicesLoader and, once it finishes, sets Loaded and runs the callbacks
 * queued by AddLoadingCallback. Destroy walks the same list. The calls need the order
 * CreateServices, Load, Destroy, since Load before CreateServices gets an empty list.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    // Holder for the game scene's services, created and loaded by GameController
    public class GameServices
    {
        /// <summary>
        /// Holds services in the order they were added, which is the order ServicesLoader receives
        /// and the order Destroy calls them.
        /// </summary>
        readonly List<IService> allServices = new List<IService>();
        /// <summary>
        /// A multicast delegate: callbacks added before loading chain here and run together, in the
        /// order added, when Load completes.
        /// </summary>
        Action loadingCallback;

        /// <summary>
        /// False until the loader finishes; after that, callbacks no longer queue but run on the
        /// spot.
        /// </summary>
        public bool Loaded { get; private set; }

        /// <summary>
        /// Each property stays null until CreateServices assigns it, so reading one earlier yields
        /// null.
        /// </summary>
        public IActorsService ActorsService { get; private set; }
        public IAltarService AltarService { get; private set; }
        public IBiomeService BiomeService { get; private set; }
        public IBlightService BlightService { get; private set; }
        public IBuildingsFinderService BuildingsFinderService { get; private set; }
        public IBuildingsService BuildingsService { get; private set; }
        public ICalendarService CalendarService { get; private set; }
        public ICartsService CartsService { get; private set; }
        public IConditionsService ConditionsService { get; private set; }
        public IConstructionService ConstructionService { get; private set; }
        public ICornerstonesService CornerstonesService { get; private set; }
        public IDepositsService DepositsService { get; private set; }
        public IEffectsService EffectsService { get; private set; }
        public IFitnessService FitnessService { get; private set; }
        public IGameBlackboardService GameBlackboardService { get; private set; }
        public IGameContentService GameContentService { get; private set; }
        public IGameInputService GameInputService { get; private set; }
        public IGameSealService GameSealService { get; private set; }
        public IGameTimeService GameTimeService { get; private set; }
        public IGladesService GladesService { get; private set; }
        public IGoodsService GoodsService { get; private set; }
        public IHUDService HUDService { get; private set; }
        public IItemsPoolService ItemsPoolService { get; private set; }
        public IMapGenerationService MapGenerationService { get; private set; }
        public IMapService MapService { get; private set; }
        public IModeService ModeService { get; private set; }
        public INeedsService NeedsService { get; private set; }
        public INewcomersService NewcomersService { get; private set; }
        public INewsService NewsService { get; private set; }
        public IOrdersService OrdersService { get; private set; }
        public IPaymentsService PaymentsService { get; private set; }
        public IPerksService PerksService { get; private set; }
        public IRacesService RacesService { get; private set; }
        public IRainpunkService RainpunkService { get; private set; }
        public IRecipesService RecipesService { get; private set; }
        public IReputationRewardsService ReputationRewardsService { get; private set; }
        public IReputationService ReputationService { get; private set; }
        public IResolveService ResolveService { get; private set; }
        public IResourcesService ResourcesService { get; private set; }
        public IRoadsService RoadsService { get; private set; }
        public IStateService StateService { get; private set; }
        public IStatsService StatsService { get; private set; }
        public IStorageOperationsService StorageOperationsService { get; private set; }
        public IStoragePrefsService StoragePrefsService { get; private set; }
        public IStorageService StorageService { get; private set; }
        public ITimeScaleService TimeScaleService { get; private set; }
        public ITooltipsService TooltipsService { get; private set; }
        public ITradeRoutesService TradeRoutesService { get; private set; }
        public ITradeService TradeService { get; private set; }
        public ITrendsService TrendsService { get; private set; }
        public IVillagersService VillagersService { get; private set; }
        public IWorkplacesService WorkplacesService { get; private set; }

        /// <summary>
        /// Must run once before Load; a second call would add a second instance of every service to
        /// the list while the properties point at the newer ones.
        /// </summary>
        public void CreateServices()
        {
            // StateService is added first, so it heads the list the loader receives and is the
            // first one Destroy reaches.
            StateService = Add( new StateService() );
            GameSealService = Add( new GameSealService() );
            OrdersService = Add( new OrdersService() );
            GameTimeService = Add( new GameTimeService() );
            BiomeService = Add( new BiomeService() );
            ConditionsService = Add( new ConditionsService() );
            GameBlackboardService = Add( new GameBlackboardService() );
            RacesService = Add( new RacesService() );
            GameContentService = Add( new GameContentService() );
            PerksService = Add( new PerksService() );
            FitnessService = Add( new FitnessService() );
            EffectsService = Add( new EffectsService() );
            BlightService = Add( new BlightService() );
            RecipesService = Add( new RecipesService() );
            NewsService = Add( new NewsService() );
            ReputationRewardsService = Add( new ReputationRewardsService() );
            ResolveService = Add( new ResolveService() );
            // HookedEffectsService, like StorageLimitsService below, gets no property and is
            // reached here only through the list it is loaded and destroyed with.
            Add( new HookedEffectsService() );
            CalendarService = Add( new CalendarService() );
            TimeScaleService = Add( new TimeScaleService() );
            BuildingsService = Add( new BuildingsService() );
            MapGenerationService = Add( new MapGenerationService() );
            MapService = Add( new MapService() );
            RoadsService = Add( new RoadsService() );
            GladesService = Add( new GladesService() );
            ConstructionService = Add( new ConstructionService() );
            BuildingsFinderService = Add( new BuildingsFinderService() );
            StoragePrefsService = Add( new StoragePrefsService() );
            StorageService = Add( new StorageService() );
            Add( new StorageLimitsService() );
            StorageOperationsService = Add( new StorageOperationsService() );
            RainpunkService = Add( new RainpunkService() );
            TrendsService = Add( new TrendsService() );
            PaymentsService = Add( new PaymentsService() );
            ResourcesService = Add( new ResourcesService() );
            WorkplacesService = Add( new WorkplacesService() );
            GameInputService = Add( new GameInputService() );
            VillagersService = Add( new VillagersService() );
            ActorsService = Add( new ActorsService() );
            NewcomersService = Add( new NewcomersService() );
            CartsService = Add( new CartsService() );
            ItemsPoolService = Add( new ItemsPoolService() );
            NeedsService = Add( new NeedsService() );
            ReputationService = Add( new ReputationService() );
            DepositsService = Add( new DepositsService() );
            // CornerstonesService comes after StateService and CalendarService, the two services
            // its GetDependencies returns.
            CornerstonesService = Add( new CornerstonesService() );
            StatsService = Add( new StatsService() );
            AltarService = Add( new AltarService() );
            TradeService = Add( new TradeService() );
            TradeRoutesService = Add( new TradeRoutesService() );
            TooltipsService = Add( new TooltipsService() );
            GoodsService = Add( new GoodsService() );
            HUDService = Add( new HUDService() );
            // ModeService is added last, after GameInputService, which reads its modes each frame
            // once loaded.
            ModeService = Add( new ModeService() );
        }

        /// <summary>
        /// Returns the same instance with its concrete type, so one line both records the service
        /// and assigns it to its interface-typed property.
        /// </summary>
        T Add<T>( T service ) where T : IService
        {
            allServices.Add( service );
            return service;
        }

        public async UniTask Load()
        {
            // If the loader throws, Loaded stays false and the queued callbacks never run.
            await new ServicesLoader( allServices ).Load();
            Log.Info( "[Loading] Game Services loading completed!" );
            // Loaded is set before the callbacks run, so a callback that calls AddLoadingCallback
            // runs the new callback at once; were the flag still false, the new callback would
            // join loadingCallback and be wiped by the null assignment below.
            Loaded = true;
            loadingCallback?.Invoke();
            // Clearing releases the callbacks, so each runs once and is not kept alive.
            loadingCallback = null;
        }

        /// <summary>
        /// Callbacks added after loading run at once.
        /// </summary>
        public void AddLoadingCallback( Action callback )
        {
            // Before loading, the callback is only stored; it runs later from Load.
            if ( Loaded ) callback();
            else loadingCallback += callback;
        }

        /// <summary>
        /// Calls OnDestroy on every service in creation order, StateService first; an exception
        /// from one stops the calls for those after it.
        /// </summary>
        public void Destroy() => allServices.ForEach( s => s.OnDestroy() );
    }
}
