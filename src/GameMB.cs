using Rendania.Controller;
using Rendania.Services;

namespace Rendania
{
    public abstract class GameMB : MB
    {
        public static GameController GameController => GameController.Instance;

        public static IBuildingsService BuildingsService => Serviceable.BuildingsService;
        public static IStateService StateService => Serviceable.StateService;
        public static IStatsService StatsService => Serviceable.StatsService;
        public static IStoragePrefsService StoragePrefsService => Serviceable.StoragePrefsService;
        public static IVillagersService VillagersService => Serviceable.VillagersService;
    }
}
