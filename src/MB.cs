using System;
using System.Collections.Generic;
using System.Threading;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using UniRx;
using UnityEngine;

namespace Rendania
{
    public abstract class MB : MonoBehaviour
    {
        DestroyCancel destroyCancel;

        public static MainController Controller => Serviceable.Controller;
        public static Settings Settings => Serviceable.Settings;
        public static AppServices Services => Serviceable.Services;

        public static IAnalyticsService AnalyticsService => Serviceable.AnalyticsService;
        public static IBackableService BackableService => Serviceable.BackableService;
        public static IBlackboardService BlackboardService => Serviceable.BlackboardService;
        public static IClientPrefsService ClientPrefsService => Serviceable.ClientPrefsService;
        public static IDeviceService DeviceService => Serviceable.DeviceService;
        public static IInputService InputService => Serviceable.InputService;
        public static InputConfig.GameActions InputConfig => Serviceable.InputConfig;
        public static IPopupsService PopupsService => Serviceable.PopupsService;
        public static IProfilesService ProfilesService => Serviceable.ProfilesService;
        public static IRichTextService RichTextService => Serviceable.RichTextService;
        public static IRXService RXService => Serviceable.RXService;
        public static ISoundsManager SoundsManager => Serviceable.SoundsManager;
        public static ITextsService TextsService => Serviceable.TextsService;
        public static ITimeService TimeService => Serviceable.TimeService;
        public static SoundsConfig Sounds => Serviceable.Sounds;

        public static ICreditsService CreditsService => Serviceable.CreditsService;
        public static IGameSaveService GameSaveService => Serviceable.GameSaveService;
        public static IMetaConditionsService MetaConditionsService => Serviceable.MetaConditionsService;
        public static IMetaPerksService MetaPerksService => Serviceable.MetaPerksService;
        public static IMetaStateService MetaStateService => Serviceable.MetaStateService;
        public static ITutorialService TutorialService => Serviceable.TutorialService;
        public static IWorldStateService WorldStateService => Serviceable.WorldStateService;

        public static ITooltipsService TooltipsService => Serviceable.TooltipsService;

        public static bool IsGamepad => InputService.IsGamepad.Value;
        public static bool IsIronman => Serviceable.IsIronman;
        public static bool IsDebugMode => Serviceable.Build.InternalDebug;

        public RectTransform RectTransform => (RectTransform)transform;
        public bool ActiveSelf => gameObject.activeSelf;
        public bool ActiveInHierarchy => gameObject.activeInHierarchy;
        public bool Destroyed => this == null;

        public void SetActive( bool value ) => gameObject.SetActive( value );

        public void Activate() => SetActive( true );

        public void Deactivate() => SetActive( false );

        public void SetAsLast() => transform.SetAsLastSibling();

        public void Destroy() => Destroy( gameObject );

        public virtual Vector2 GetRectSize() => RectTransform.sizeDelta;

        public static string GetText( string key ) => TextsGatekeeper.GetText( key );

        public static string GetText( string key, params object[] args ) => Serviceable.Format( TextsGatekeeper.GetText( key ), args );

        /// <summary>
        /// Cancelled when the object is destroyed.
        /// </summary>
        public CancellationToken GetDestroyToken()
        {
            if ( destroyCancel == null )
                destroyCancel = new DestroyCancel().AddTo( this );
            return destroyCancel.Source.Token;
        }

        /// <summary>
        /// Runs at once when the meta services have loaded, else once they have.
        /// </summary>
        protected void CallWhenMetaControllerReady( Action callback ) => Controller.MetaServices.AddInitCallback( callback );

        /// <summary>
        /// The editor saves objects marked dirty; a running build keeps them in memory only.
        /// </summary>
        protected void SetAsDirty()
        {
        }

        /// <summary>
        /// Keeps a field that is set; else finds the component on the child at the path, looked up from the
        /// object the given levels up, and adds what is missing there, as a view made in code needs.
        /// </summary>
        protected void EnsureComponent<T>( T current, out T result, string childPath = null, int index = 0 ) where T : UnityEngine.Object
        {
            result = current != null ? current : ViewFactory.Ensure<T>( transform, childPath, index );
        }

        protected void EnsureComponent<T>( ref T field, string childPath = null ) where T : UnityEngine.Object => EnsureComponent( field, out field, childPath );

        /// <summary>
        /// Keeps a filled list; else takes the components under the child at the path (a pool gets its first
        /// element made when there is none).
        /// </summary>
        protected void EnsureArray<T>( List<T> current, out List<T> result, string childPath = null, int parentLevel = 0 ) where T : Component
        {
            result = current != null && current.Count > 0 ? current : ViewFactory.EnsureAll<T>( transform, childPath, parentLevel );
        }

        protected void EnsureArray<T>( T[] current, out T[] result, string childPath = null, int parentLevel = 0 ) where T : Component
        {
            result = current != null && current.Length > 0 ? current : ViewFactory.EnsureAll<T>( transform, childPath, parentLevel ).ToArray();
        }

        protected void EnsureArray<T>( ref T[] field ) where T : Component => EnsureArray( field, out field );

        protected void EnsureArray<T>( ref List<T> field ) where T : Component => EnsureArray( field, out field );

        /// <summary>
        /// The pooled element at the index, shown; an empty pool gets a new view under this object first.
        /// </summary>
        protected T GetOrCreate<T>( List<T> pool, int index ) where T : Component
        {
            if ( pool.Count == 0 )
                pool.Add( ViewFactory.Create<T>( transform ) );
            return pool.GetOrCreate( index );
        }

        protected void HideRest<T>( List<T> pool, int from ) where T : UnityEngine.Object => pool.HideRest( from );

        /// <summary>
        /// A slot of the pool a good, the rest hidden.
        /// </summary>
        protected void SetUpGoods( List<GoodSlot> slots, GoodRef[] goods )
        {
            for ( var i = 0; i < goods.Length; i++ )
                GetOrCreate( slots, i ).SetUp( goods[i].ToGood() );
            HideRest( slots, goods.Length );
        }

        protected void PlayRegularClickSound() => SoundsManager.PlaySoundEffect( Sounds.RegularClick );

        protected void PlayFailedClickSound() => SoundsManager.PlayFailedSound();

        sealed class DestroyCancel : IDisposable
        {
            public readonly CancellationTokenSource Source = new CancellationTokenSource();

            public void Dispose() => Source.Cancel();
        }
    }
}
