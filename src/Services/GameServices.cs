using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    // Holder for the game scene's services, created and loaded by GameController
    public class GameServices
    {
        readonly List<IService> allServices = new List<IService>();
        Action loadingCallback;

        public bool Loaded { get; private set; }

        public IBiomeService BiomeService { get; private set; }
        public IBuildingsService BuildingsService { get; private set; }
        public ICalendarService CalendarService { get; private set; }
        public IEffectsService EffectsService { get; private set; }
        public IFitnessService FitnessService { get; private set; }
        public IGameBlackboardService GameBlackboardService { get; private set; }
        public IGameContentService GameContentService { get; private set; }
        public IHUDService HUDService { get; private set; }
        public IModeService ModeService { get; private set; }
        public IOrdersService OrdersService { get; private set; }
        public IPerksService PerksService { get; private set; }
        public IRacesService RacesService { get; private set; }
        public IReputationService ReputationService { get; private set; }
        public IStateService StateService { get; private set; }
        public IStorageService StorageService { get; private set; }
        public ITooltipsService TooltipsService { get; private set; }
        public ITradeRoutesService TradeRoutesService { get; private set; }
        public ITradeService TradeService { get; private set; }
        public IVillagersService VillagersService { get; private set; }

        public void CreateServices()
        {
            BiomeService = Add( new BiomeService() );
            StateService = Add( new StateService() );
            TooltipsService = Add( new TooltipsService() );
            GameBlackboardService = Add( new GameBlackboardService() );
            ReputationService = Add( new ReputationService() );
            HUDService = Add( new HUDService() );
            ModeService = Add( new ModeService() );
        }

        T Add<T>( T service ) where T : IService
        {
            allServices.Add( service );
            return service;
        }

        public async UniTask Load()
        {
            await new ServicesLoader( allServices ).Load();
            Log.Info( "[Loading] Game Services loading completed!" );
            Loaded = true;
            loadingCallback?.Invoke();
            loadingCallback = null;
        }

        /// <summary>
        /// Callbacks added after loading run at once.
        /// </summary>
        public void AddLoadingCallback( Action callback )
        {
            if ( Loaded ) callback();
            else loadingCallback += callback;
        }

        public void Destroy() => allServices.ForEach( s => s.OnDestroy() );
    }
}
