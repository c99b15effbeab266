/*
 * Base for the game's ScriptableObject assets, giving their code static shortcuts to the
 * controller, settings and services, each forwarded to Serviceable on every read, plus text
 * lookup, formatting, percentage and logging helpers. App and meta shortcuts need MainController;
 * game shortcuts need a running game, because Serviceable reaches them through GameController's
 * services.
 */
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using UnityEngine;

namespace Rendania
{
    public abstract class SO : ScriptableObject
    {
        public static MainController Controller => Serviceable.Controller;
        public static Settings Settings => Serviceable.Settings;
        public static Prefabs Prefabs => Serviceable.Prefabs;
        public static AppServices Services => Serviceable.Services;
        public static IBlackboardService BlackboardService => Serviceable.BlackboardService;
        public static IClientPrefsService ClientPrefsService => Serviceable.ClientPrefsService;
        /// <summary>
        /// Check this before using the game shortcuts below from an asset: they dereference
        /// GameController's services and throw when no game is up.
        /// </summary>
        public bool IsGameActive => Serviceable.IsGameActive;

        /// <summary>
        /// Meta services, reachable outside a game as long as MainController exists.
        /// </summary>
        public static IIronmanService IronmanService => Serviceable.IronmanService;
        public static IMetaConditionsService MetaConditionsService => Serviceable.MetaConditionsService;
        public static IMetaEconomyService MetaEconomyService => Serviceable.MetaEconomyService;
        public static IMetaPerksService MetaPerksService => Serviceable.MetaPerksService;
        public static IMetaStateService MetaStateService => Serviceable.MetaStateService;
        public static IStaticRecipesService StaticRecipesService => Serviceable.StaticRecipesService;
        public static ITutorialService TutorialService => Serviceable.TutorialService;

        /// <summary>
        /// Game services, except ProfilesService, which Serviceable takes from the app services and
        /// so works outside a game as well.
        /// </summary>
        public static IBiomeService BiomeService => Serviceable.BiomeService;
        public static IBlightService BlightService => Serviceable.BlightService;
        public static IBuildingsService BuildingsService => Serviceable.BuildingsService;
        public static ICalendarService CalendarService => Serviceable.CalendarService;
        public static IConditionsService ConditionsService => Serviceable.ConditionsService;
        public static ICornerstonesService CornerstonesService => Serviceable.CornerstonesService;
        public static IEffectsService EffectsService => Serviceable.EffectsService;
        public static IFitnessService FitnessService => Serviceable.FitnessService;
        public static IGameBlackboardService GameBlackboardService => Serviceable.GameBlackboardService;
        public static IGameContentService GameContentService => Serviceable.GameContentService;
        public static IMapService MapService => Serviceable.MapService;
        public static INewsService NewsService => Serviceable.NewsService;
        public static IOrdersService OrdersService => Serviceable.OrdersService;
        public static IProfilesService ProfilesService => Serviceable.ProfilesService;
        public static IPaymentsService PaymentsService => Serviceable.PaymentsService;
        public static IPerksService PerksService => Serviceable.PerksService;
        public static IRacesService RacesService => Serviceable.RacesService;
        public static IRecipesService RecipesService => Serviceable.RecipesService;
        public static IReputationRewardsService ReputationRewardsService => Serviceable.ReputationRewardsService;
        public static IResolveService ResolveService => Serviceable.ResolveService;
        public static IResourcesService ResourcesService => Serviceable.ResourcesService;
        public static IStateService StateService => Serviceable.StateService;
        public static IStorageService StorageService => Serviceable.StorageService;
        public static ITradeRoutesService TradeRoutesService => Serviceable.TradeRoutesService;
        public static ITradeService TradeService => Serviceable.TradeService;
        public static IVillagersService VillagersService => Serviceable.VillagersService;
        public static IWorkplacesService WorkplacesService => Serviceable.WorkplacesService;

        /// <summary>
        /// Needs a running game, like the game shortcuts.
        /// </summary>
        public static float GameTime => Serviceable.GameTime;

        /// <summary>
        /// The asset's Unity object name; LogError uses it as its prefix, so Rename also changes
        /// how its errors are tagged.
        /// </summary>
        public string Name => name;

        public void Rename( string newName ) => name = newName;

        /// <summary>
        /// The editor saves assets marked dirty; a running build keeps its assets in memory only.
        /// </summary>
        public void SetAsDirty()
        {
        }

        /// <summary>
        /// The editor's undo history; a running build has none.
        /// </summary>
        public static void RegisterForUndo( UnityEngine.Object target, string operation )
        {
        }

        /// <summary>
        /// Raw lookup through TextsGatekeeper, with no formatting.
        /// </summary>
        public string GetText( string key ) => TextsGatekeeper.GetText( key );

        /// <summary>
        /// Fills placeholders through Serviceable.Format, so a mismatch such as "{1}" with one
        /// argument is logged and the unformatted text returned.
        /// </summary>
        public string GetText( string key, params object[] args ) => Serviceable.Format( TextsGatekeeper.GetText( key ), args );

        /// <summary>
        /// Same formatting and fallback, for a text already looked up.
        /// </summary>
        public string TryFormat( string text, params object[] args ) => Serviceable.Format( text, args );

        /// <summary>
        /// A rate as a percentage of the current language, 0.25 gives 25%.
        /// </summary>
        public string GetPercentage( float rate, bool showPlus = false, bool showMinus = false ) =>
            GetPercentage( rate.RoundToPerc(), showPlus, showMinus );

        /// <summary>
        /// Takes a whole percent, 25 for 25%; the float overload converts rates with RoundToPerc
        /// and ends here, and the app's TextsService does the formatting and sign flags.
        /// </summary>
        public string GetPercentage( int amount, bool showPlus = false, bool showMinus = false ) =>
            Serviceable.TextsService.GetPercentage( amount, showPlus, showMinus );

        /// <summary>
        /// An asset named Wood logs "[Wood] message".
        /// </summary>
        public void LogError( string message ) => Log.Error( $"[{Name}] {message}" );
    }
}
