/*
 * MetaServices builds one fixed set of meta-level services, loads them together, and then reports
 * that loading is finished. CreateServices fills both the typed properties and the allServices
 * list. Load passes that list to a ServicesLoader, so CreateServices has to run first; otherwise
 * the loader receives an empty list. After the loader finishes, LoadingCompleted sets Loaded and
 * fires the queued callbacks. AddInitCallback either runs a callback at once or queues it for that
 * moment. Destroy calls OnDestroy on every service in the list.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.View.UI;
using UniRx;
using Rendania.Services.AWS;

namespace Rendania.Services
{
    /// <summary>
    /// Marker interface that tags meta-level services; it adds no members to IService.
    /// </summary>
    public interface IMetaService : IService
    {
    }

    /// <summary>
    /// Empty base class that pairs the shared Service base with the IMetaService marker.
    /// </summary>
    public abstract class MetaService : Service, IMetaService
    {
    }

    // Holder for meta services
    public interface IMetaServices
    {
        bool Loaded { get; }
        IMetaStateService MetaStateService { get; }
        IAnalyticsService AnalyticsService { get; }
        IGameSaveService GameSaveService { get; }
        IMetaPerksService MetaPerksService { get; }
        IMetaConditionsService MetaConditionsService { get; }
        IMetaEconomyService MetaEconomyService { get; }
        ITutorialService TutorialService { get; }
        IWorldStateService WorldStateService { get; }
        IGoalsService GoalsService { get; }
        ISavesSupportService SavesSupportService { get; }
        IStaticRecipesService StaticRecipesService { get; }
        IIdentityService IdentityService { get; }
        IDailyService DailyService { get; }
        IAchivsService AchivsService { get; }
        ICustomGamesService CustomGamesService { get; }
        IIronmanService IronmanService { get; }
        ICreditsService CreditsService { get; }

        void CreateServices();
        UniTask Load();
        void AddInitCallback( Action callback );
        void Destroy();
    }

    /// <summary>
    /// Default IMetaServices holder; every property stays null until CreateServices runs.
    /// </summary>
    public class MetaServices : IMetaServices
    {
        /// <summary>
        /// Filled in creation order. It is the only collection passed to ServicesLoader and walked
        /// by Destroy, so a service left out of it is neither loaded nor destroyed.
        /// </summary>
        readonly List<IService> allServices = new List<IService>();
        /// <summary>
        /// Multicast delegate that gathers callbacks registered before loading finished;
        /// LoadingCompleted invokes all of them together.
        /// </summary>
        Action loadingCallback;

        public bool Loaded { get; private set; }
        
        public IMetaStateService MetaStateService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IGameSaveService GameSaveService { get; private set; }
        public IMetaPerksService MetaPerksService { get; private set; }
        public IMetaConditionsService MetaConditionsService { get; private set; }
        public IMetaEconomyService MetaEconomyService { get; private set; }
        public ITutorialService TutorialService { get; private set; }
        public IWorldStateService WorldStateService { get; private set; }
        public IGoalsService GoalsService { get; private set; }
        public ISavesSupportService SavesSupportService { get; private set; }
        public IStaticRecipesService StaticRecipesService { get; private set; }
        public IIdentityService IdentityService { get; private set; }
        public IDailyService DailyService { get; private set; }
        public IAchivsService AchivsService { get; private set; }
        public ICustomGamesService CustomGamesService { get; private set; }
        public IIronmanService IronmanService { get; private set; }
        public ICreditsService CreditsService { get; private set; }

        /// <summary>
        /// Each service is assigned to its property and then appended to allServices, so the list
        /// order matches this sequence. A second call appends a new set of instances, while the
        /// properties point only at the newest ones.
        /// </summary>
        public void CreateServices()
        {
            MetaStateService = new MetaStateService();
            allServices.Add( MetaStateService );
            AnalyticsService = new AnalyticsService();
            allServices.Add( AnalyticsService );
            GameSaveService = new GameSaveService();
            allServices.Add( GameSaveService );
            MetaPerksService = new MetaPerksService();
            allServices.Add( MetaPerksService );
            MetaConditionsService = new MetaConditionsService();
            allServices.Add( MetaConditionsService );
            MetaEconomyService = new MetaEconomyService();
            allServices.Add( MetaEconomyService );
            TutorialService = new TutorialService();
            allServices.Add( TutorialService );
            WorldStateService = new WorldStateService();
            allServices.Add( WorldStateService );
            GoalsService = new GoalsService();
            allServices.Add( GoalsService );
            SavesSupportService = new SavesSupportService();
            allServices.Add( SavesSupportService );
            StaticRecipesService = new StaticRecipesService();
            allServices.Add( StaticRecipesService );
            // The identity slot is filled by CognitoService, so IdentityService calls reach that
            // implementation.
            IdentityService = new CognitoService();
            allServices.Add( IdentityService );
            DailyService = new DailyService();
            allServices.Add( DailyService );
            AchivsService = new AchivsService();
            allServices.Add( AchivsService );
            CustomGamesService = new CustomGamesService();
            allServices.Add(CustomGamesService);
            IronmanService=new IronmanService();
            allServices.Add(IronmanService);
            CreditsService = new CreditsService();
            allServices.Add(CreditsService);
        }

        public async UniTask Load()
        {
            // If the loader throws, the exception propagates before LoadingCompleted, so Loaded
            // stays false and queued callbacks never run.
            await new ServicesLoader( allServices ).Load();
            LoadingCompleted();
        }

        /// <summary>
        /// Public, so it can also be called without Load; each call invokes every queued callback
        /// again.
        /// </summary>
        public void LoadingCompleted()
        {
            Log.Info( $"[Loading] Meta Services loading completed!" );
            Loaded = true;
            // The null-conditional covers the case where nobody registered before loading
            // finished.
            loadingCallback?.Invoke();
        }

        public void AddInitCallback( Action callback )
        {
            // Once loading is done, the callback runs synchronously inside this call and is not
            // stored.
            if ( Loaded ) callback();
            else loadingCallback += callback;
        }

        /// <summary>
        /// Calls OnDestroy on the services in creation order.
        /// </summary>
        public void Destroy() => allServices.ForEach( s => s.OnDestroy() );
    }
}
