using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;

namespace Rendania
{
    // Reaches the services that MainController (app and meta) and GameController (game) created
    public class Serviceable
    {
        public static MainController Controller => MainController.Instance;
        public static BuildData Build => Controller.Build;
        public static Settings Settings => Controller.Settings;
        public static AppServices Services => Controller.AppServices;
        public static GameServices GameServices => GameController.Instance?.GameServices;

        public static IBlackboardService BlackboardService => Services.BlackboardService;
        public static IClientPrefsService ClientPrefsService => Services.ClientPrefsService;
        public static ICommandLineArgsService CommandLineArgsService => Services.CommandLineArgsService;
        public static IDeviceService DeviceService => Services.DeviceService;
        public static IPlatformService PlatformService => Services.PlatformService;
        public static IProfilesService ProfilesService => Services.ProfilesService;
        public static IRXService RXService => Services.RXService;
        public static ITextsService TextsService => Services.TextsService;
        public static ITimeService TimeService => Services.TimeService;
        public static IUIService UIService => Services.UIService;

        public static IAnalyticsService AnalyticsService => Controller.MetaServices.AnalyticsService;
        public static IIronmanService IronmanService => Controller.MetaServices.IronmanService;
        public static IMetaStateService MetaStateService => Controller.MetaServices.MetaStateService;

        public static bool IsIronman => IronmanService.IsIronmanMode;

        public static IStateService StateService => GameServices.StateService;
        public static ITooltipsService TooltipsService => GameServices.TooltipsService;

        public static bool WasLoaded => StateService.WasLoaded;
        public static bool WasNotLoaded => !WasLoaded;
    }
}
