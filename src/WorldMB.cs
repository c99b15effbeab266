using System;
using Rendania.Controller;
using Rendania.Services;

namespace Rendania
{
    public abstract class WorldMB : MB
    {
        public static WorldController WorldController => WorldController.Instance;

        public static ICapitalService CapitalService => Serviceable.CapitalService;
        public static IWorldBlackboardService WorldBlackboardService => Serviceable.WorldBlackboardService;
        public static IWorldInputService WorldInputService => Serviceable.WorldInputService;
        public static IWorldMapService WorldMapService => Serviceable.WorldMapService;

        /// <summary>
        /// Runs at once when the world map has loaded, else once it has.
        /// </summary>
        protected void CallWhenMapReady( Action callback ) => WorldMapService.AddLoadingCallback( callback );
    }
}
