using System;
using System.Threading;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania
{
    public abstract class MB : MonoBehaviour
    {
        public static MainController Controller => Serviceable.Controller;
        public static Settings Settings => Serviceable.Settings;

        public static IAnalyticsService AnalyticsService => Serviceable.AnalyticsService;
        public static IInputService InputService => Serviceable.InputService;
        public static IRichTextService RichTextService => Serviceable.RichTextService;
        public static IRXService RXService => Serviceable.RXService;
        public static ISoundsManager SoundsManager => Serviceable.SoundsManager;

        CancellationTokenSource destroyTokenSource;

        public bool Destroyed => this == null;

        public void SetActive( bool value ) => gameObject.SetActive( value );

        /// <summary>
        /// Cancelled when the object is destroyed.
        /// </summary>
        public CancellationToken GetDestroyToken()
        {
            if ( destroyTokenSource == null )
            {
                destroyTokenSource = new CancellationTokenSource();
                Disposable.Create( destroyTokenSource.Cancel ).AddTo( this );
            }
            return destroyTokenSource.Token;
        }

        /// <summary>
        /// Runs at once when the meta services have loaded, else once they have.
        /// </summary>
        protected void CallWhenMetaControllerReady( Action callback ) => Controller.MetaServices.AddInitCallback( callback );
    }
}
