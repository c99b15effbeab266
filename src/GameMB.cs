using System;
using Rendania.Controller;
using Rendania.Services;

namespace Rendania
{
    public abstract class GameMB : MB
    {
        public static GameController GameController => GameController.Instance;

        public static IBlightService BlightService => Serviceable.BlightService;
        public static IBuildingsService BuildingsService => Serviceable.BuildingsService;
        public static ICalendarService CalendarService => Serviceable.CalendarService;
        public static IConstructionService ConstructionService => Serviceable.ConstructionService;
        public static IEffectsService EffectsService => Serviceable.EffectsService;
        public static IGameBlackboardService GameBlackboardService => Serviceable.GameBlackboardService;
        public static IGameInputService GameInputService => Serviceable.GameInputService;
        public static IGladesService GladesService => Serviceable.GladesService;
        public static IMapService MapService => Serviceable.MapService;
        public static IResolveService ResolveService => Serviceable.ResolveService;
        public static IResourcesService ResourcesService => Serviceable.ResourcesService;
        public static IRoadsService RoadsService => Serviceable.RoadsService;
        public static IStateService StateService => Serviceable.StateService;
        public static IStatsService StatsService => Serviceable.StatsService;
        public static IStoragePrefsService StoragePrefsService => Serviceable.StoragePrefsService;
        public static IStorageService StorageService => Serviceable.StorageService;
        public static IVillagersService VillagersService => Serviceable.VillagersService;

        public static float GameTime => Serviceable.GameTime;

        /// <summary>
        /// Runs at once when the game services have loaded, else once they have.
        /// </summary>
        protected void CallWhenGameReady( Action callback ) => GameController.GameServices.AddLoadingCallback( callback );
    }
}
