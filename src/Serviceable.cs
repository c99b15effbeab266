/*
 * Static shortcuts into four service layers: app services and build data through
 * MainController.Instance, meta services through its MetaServices, game services through
 * GameController.Instance and world-map services through WorldController.Instance. Every property
 * reads through its controller on each access, so nothing is cached and the result follows
 * whichever controller instance exists at that moment. Game and world shortcuts throw when their
 * controller is gone, and IsGameActive tells whether the game ones can be used. Text lookup and
 * the tolerant formatting that SO forwards to also live here.
 */
using System;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.WorldMap;

namespace Rendania
{
    // Reaches the services that MainController (app and meta) and GameController (game) created
    public class Serviceable
    {
        /// <summary>
        /// The root of the build, settings, app and meta shortcuts; if MainController.Instance is
        /// null, all of those throw.
        /// </summary>
        public static MainController Controller => MainController.Instance;
        public static BuildData Build => Controller.Build;
        public static Settings Settings => Controller.Settings;
        /// <summary>
        /// The app services holder itself, whose Loaded flag and AddInitCallback let callers wait
        /// for loading.
        /// </summary>
        public static AppServices Services => Controller.AppServices;
        /// <summary>
        /// Null rather than throwing when no game exists, but the game shortcuts below dereference
        /// it, so they still throw then.
        /// </summary>
        public static GameServices GameServices => GameController.Instance?.GameServices;
        /// <summary>
        /// Prefabs and Sounds are plain fields of Settings and need no loaded service.
        /// </summary>
        public static Prefabs Prefabs => Settings.prefabs;
        public static SoundsConfig Sounds => Settings.sounds;

        /// <summary>
        /// True while a game scene is up, from the start of its services' loading.
        /// </summary>
        public static bool IsGameActive => GameController.Instance != null;

        /// <summary>
        /// App services: null until AppServices.CreateServices runs, and ready for use once its
        /// Load has completed.
        /// </summary>
        public static IBackableService BackableService => Services.BackableService;
        public static IBlackboardService BlackboardService => Services.BlackboardService;
        public static IClientPrefsService ClientPrefsService => Services.ClientPrefsService;
        public static IDeviceService DeviceService => Services.DeviceService;
        public static IInputService InputService => Services.InputService;
        public static IPlatformService PlatformService => Services.PlatformService;
        public static IPopupsService PopupsService => Services.PopupsService;
        public static IProfilesService ProfilesService => Services.ProfilesService;
        public static IRichTextService RichTextService => Services.RichTextService;
        public static IRXService RXService => Services.RXService;
        public static ISoundsManager SoundsManager => Services.SoundsManager;
        public static ITextsService TextsService => Services.TextsService;
        public static ITimeService TimeService => Services.TimeService;

        /// <summary>
        /// Meta services, held by MainController's MetaServices rather than by AppServices.
        /// </summary>
        public static IAnalyticsService AnalyticsService => Controller.MetaServices.AnalyticsService;
        public static ICreditsService CreditsService => Controller.MetaServices.CreditsService;
        public static IGameSaveService GameSaveService => Controller.MetaServices.GameSaveService;
        public static IGoalsService GoalsService => Controller.MetaServices.GoalsService;
        public static IIronmanService IronmanService => Controller.MetaServices.IronmanService;
        public static IMetaConditionsService MetaConditionsService => Controller.MetaServices.MetaConditionsService;
        public static IMetaEconomyService MetaEconomyService => Controller.MetaServices.MetaEconomyService;
        public static IMetaPerksService MetaPerksService => Controller.MetaServices.MetaPerksService;
        public static IMetaStateService MetaStateService => Controller.MetaServices.MetaStateService;
        public static IStaticRecipesService StaticRecipesService => Controller.MetaServices.StaticRecipesService;
        public static ITutorialService TutorialService => Controller.MetaServices.TutorialService;
        public static IWorldStateService WorldStateService => Controller.MetaServices.WorldStateService;

        /// <summary>
        /// Each read asks its service again: IsIronman needs the meta services, IsHandheld and
        /// InputConfig the app services.
        /// </summary>
        public static bool IsIronman => IronmanService.IsIronmanMode;
        public static bool IsHandheld => PlatformService.IsHandheldDevice();
        public static InputConfig.GameActions InputConfig => InputService.Config.Game;

        /// <summary>
        /// Game services: outside a game GameServices is null, so each of these throws a
        /// NullReferenceException instead of returning null; guard with IsGameActive.
        /// </summary>
        public static IActorsService ActorsService => GameServices.ActorsService;
        public static IBiomeService BiomeService => GameServices.BiomeService;
        public static IBlightService BlightService => GameServices.BlightService;
        public static IBuildingsFinderService BuildingsFinderService => GameServices.BuildingsFinderService;
        public static IBuildingsService BuildingsService => GameServices.BuildingsService;
        public static ICalendarService CalendarService => GameServices.CalendarService;
        public static ICartsService CartsService => GameServices.CartsService;
        public static IConditionsService ConditionsService => GameServices.ConditionsService;
        public static IConstructionService ConstructionService => GameServices.ConstructionService;
        public static ICornerstonesService CornerstonesService => GameServices.CornerstonesService;
        public static IDepositsService DepositsService => GameServices.DepositsService;
        public static IEffectsService EffectsService => GameServices.EffectsService;
        public static IFitnessService FitnessService => GameServices.FitnessService;
        public static IGameBlackboardService GameBlackboardService => GameServices.GameBlackboardService;
        public static IGameContentService GameContentService => GameServices.GameContentService;
        public static IGameInputService GameInputService => GameServices.GameInputService;
        public static IGameSealService GameSealService => GameServices.GameSealService;
        public static IGameTimeService GameTimeService => GameServices.GameTimeService;
        public static IGladesService GladesService => GameServices.GladesService;
        public static IGoodsService GoodsService => GameServices.GoodsService;
        public static IHUDService HUDService => GameServices.HUDService;
        public static IItemsPoolService ItemsPoolService => GameServices.ItemsPoolService;
        public static IMapGenerationService MapGenerationService => GameServices.MapGenerationService;
        public static IMapService MapService => GameServices.MapService;
        public static IModeService ModeService => GameServices.ModeService;
        public static INeedsService NeedsService => GameServices.NeedsService;
        public static INewcomersService NewcomersService => GameServices.NewcomersService;
        public static INewsService NewsService => GameServices.NewsService;
        public static IOrdersService OrdersService => GameServices.OrdersService;
        public static IPaymentsService PaymentsService => GameServices.PaymentsService;
        public static IPerksService PerksService => GameServices.PerksService;
        public static IRacesService RacesService => GameServices.RacesService;
        public static IRainpunkService RainpunkService => GameServices.RainpunkService;
        public static IRecipesService RecipesService => GameServices.RecipesService;
        public static IReputationRewardsService ReputationRewardsService => GameServices.ReputationRewardsService;
        public static IReputationService ReputationService => GameServices.ReputationService;
        public static IResolveService ResolveService => GameServices.ResolveService;
        public static IResourcesService ResourcesService => GameServices.ResourcesService;
        public static IRoadsService RoadsService => GameServices.RoadsService;
        public static IStateService StateService => GameServices.StateService;
        public static IStatsService StatsService => GameServices.StatsService;
        public static IStoragePrefsService StoragePrefsService => GameServices.StoragePrefsService;
        public static IStorageService StorageService => GameServices.StorageService;
        public static ITimeScaleService TimeScaleService => GameServices.TimeScaleService;
        public static ITooltipsService TooltipsService => GameServices.TooltipsService;
        public static ITradeRoutesService TradeRoutesService => GameServices.TradeRoutesService;
        public static ITradeService TradeService => GameServices.TradeService;
        public static ITrendsService TrendsService => GameServices.TrendsService;
        public static IVillagersService VillagersService => GameServices.VillagersService;
        public static IWorkplacesService WorkplacesService => GameServices.WorkplacesService;

        /// <summary>
        /// World-map services: WorldController.Instance is dereferenced without a null check, so
        /// these throw whenever no WorldController exists.
        /// </summary>
        public static ICapitalService CapitalService => WorldController.Instance.CapitalService;
        public static IWorldBlackboardService WorldBlackboardService => WorldController.Instance.WorldBlackboardService;
        public static IWorldInputService WorldInputService => WorldController.Instance.WorldInputService;
        public static IWorldMapService WorldMapService => WorldController.Instance.WorldMapService;

        /// <summary>
        /// Keeps the original's static type, so callers get T back without a cast.
        /// </summary>
        public static T Instantiate<T>( T original ) where T : UnityEngine.Object => UnityEngine.Object.Instantiate( original );

        /// <summary>
        /// Raw lookup through TextsGatekeeper; the same instance helpers as SO's, for classes that
        /// are not assets.
        /// </summary>
        public string GetText( string key ) => TextsGatekeeper.GetText( key );

        /// <summary>
        /// Looks the text up first, then formats it with the fallback below.
        /// </summary>
        public string GetText( string key, params object[] args ) => Format( TextsGatekeeper.GetText( key ), args );

        /// <summary>
        /// For a text already looked up, with the same fallback.
        /// </summary>
        public string TryFormat( string text, params object[] args ) => Format( text, args );

        /// <summary>
        /// Fills the text's arguments; a text that does not fit them is logged and kept as it is.
        /// </summary>
        public static string Format( string text, params object[] args )
        {
            // string.Format throws FormatException for malformed braces or an index past the
            // arguments, for example "Got {1}" given one argument.
            try
            {
                return string.Format( text, args );
            }
            catch ( FormatException e )
            {
                // The [LOC] tag and the raw text make the bad string easy to find in the log.
                Log.Error( $"[LOC] Can't format \"{text}\": {e.Message}" );
                // The caller gets the text with its placeholders unfilled rather than an
                // exception.
                return text;
            }
        }

        /// <summary>
        /// Resolved from the saved conditions on every read, through BiomeService.
        /// </summary>
        public static BiomeModel Biome => BiomeService.CurrentBiome;
        /// <summary>
        /// Game time from GameTimeService; like every game shortcut it needs a running game.
        /// </summary>
        public static float GameTime => GameTimeService.Time;
        /// <summary>
        /// Forwarded from StateService; WasNotLoaded below is only its negation.
        /// </summary>
        public static bool WasLoaded => StateService.WasLoaded;
        public static bool WasNotLoaded => !WasLoaded;
    }
}
