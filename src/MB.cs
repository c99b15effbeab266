using System;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using UnityEngine;

namespace Rendania
{
    public abstract class MB : MonoBehaviour
    {
        public static MainController Controller => Serviceable.Controller;
        public static Settings Settings => Serviceable.Settings;

        public static IAnalyticsService AnalyticsService => Serviceable.AnalyticsService;

        /// <summary>
        /// Runs at once when the meta services have loaded, else once they have.
        /// </summary>
        protected void CallWhenMetaControllerReady( Action callback ) => Controller.MetaServices.AddInitCallback( callback );
    }
}
