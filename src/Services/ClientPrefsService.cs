/*
 * On loading, reads a JSON file from the persistent data folder into a JObject and copies each
 * saved value into its property. It then subscribes to every property, so that each change
 * rewrites the whole file. Keys are the property names given by nameof, so renaming a property
 * leaves its saved value unread. A property with no saved key keeps its default from code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Rendania.Model.Effects.Payment;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IClientPrefsService : IService
    {
        ReactiveProperty<string> Language { get; }
        ReactiveProperty<int> PickMouseButton { get; }
        ReactiveProperty<bool> DifficultyHudEnabled { get; }
        ReactiveProperty<bool> MotionBlur { get; }
        ReactiveProperty<bool> CameraEdgeScrolling { get; }
        ReactiveProperty<bool> CameraZoomInversion { get; }
        ReactiveProperty<float> CameraKeyboardSensitivity { get; }
        ReactiveProperty<float> CameraMouseSensitivity { get; }
        ReactiveProperty<Vector2Int> Resolution { get; }
        ReactiveProperty<int> CancelMouseButton { get; }
        ReactiveProperty<int> CameraMovementMouseButton { get; }
        ReactiveProperty<int> CameraRotationMouseButton { get; }
        ReactiveProperty<int> DefaultAutoPayment { get; }
        ReactiveProperty<bool> SaveStoragesLimits { get; }
        ReactiveProperty<bool> AutoRemoveDisabledIngredients { get; }
        ReactiveProperty<bool> SaveMainStorageLimits { get; }
        ReactiveProperty<bool> AlertsBuildingLoss { get; }
        ReactiveProperty<bool> AlertsAutopause { get; }
        ReactiveProperty<bool> ClearanceAutopause { get; }
        ReactiveProperty<bool> DangerousGladeAutopause { get; }
        ReactiveProperty<bool> DrizzleAutopause { get; }
        ReactiveProperty<bool> ForbiddenGladeAutopause { get; }
        ReactiveProperty<bool> NewcomersAutopause { get; }
        ReactiveProperty<bool> RegularGladeAutopause { get; }
        ReactiveProperty<bool> StormAutopause { get; }
        ReactiveProperty<bool> TraderArrivalAutopause { get; }
        ReactiveProperty<bool> TraderDepartureAutopause { get; }
    }

    // Player's preferences on this machine, saved on every change
    public class ClientPrefsService : Service, IClientPrefsService
    {
        /// <summary>
        /// Joined with Application.persistentDataPath, so the file lives in the per-user data
        /// folder of the platform.
        /// </summary>
        const string FileName = "ClientPrefs.json";

        public ReactiveProperty<string> Language { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<int> PickMouseButton { get; } = new ReactiveProperty<int>( 0 );
        public ReactiveProperty<bool> DifficultyHudEnabled { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> MotionBlur { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> CameraEdgeScrolling { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> CameraZoomInversion { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<float> CameraKeyboardSensitivity { get; } = new ReactiveProperty<float>( 1f );
        public ReactiveProperty<float> CameraMouseSensitivity { get; } = new ReactiveProperty<float>( 1f );
        /// <summary>
        /// The screen size is read once, when the service is built; a saved value replaces it on
        /// loading.
        /// </summary>
        public ReactiveProperty<Vector2Int> Resolution { get; } = new ReactiveProperty<Vector2Int>( new Vector2Int( Screen.width, Screen.height ) );
        public ReactiveProperty<int> CancelMouseButton { get; } = new ReactiveProperty<int>( 1 );
        public ReactiveProperty<int> CameraMovementMouseButton { get; } = new ReactiveProperty<int>( 1 );
        public ReactiveProperty<int> CameraRotationMouseButton { get; } = new ReactiveProperty<int>( 2 );
        /// <summary>
        /// Kept as the int of AutoPaymentType, so the file holds a number rather than a name.
        /// </summary>
        public ReactiveProperty<int> DefaultAutoPayment { get; } = new ReactiveProperty<int>( (int)AutoPaymentType.OnDueDate );
        public ReactiveProperty<bool> SaveStoragesLimits { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> AutoRemoveDisabledIngredients { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> SaveMainStorageLimits { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> AlertsBuildingLoss { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> AlertsAutopause { get; } = new ReactiveProperty<bool>( true );
        public ReactiveProperty<bool> ClearanceAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> DangerousGladeAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> DrizzleAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> ForbiddenGladeAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> NewcomersAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> RegularGladeAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> StormAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> TraderArrivalAutopause { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> TraderDepartureAutopause { get; } = new ReactiveProperty<bool>( false );

        /// <summary>
        /// Null until OnLoading. After that it mirrors the file and is written back whole after
        /// each change.
        /// </summary>
        JObject prefs;

        static string FilePath => Path.Combine( Application.persistentDataPath, FileName );

        protected override UniTask OnLoading()
        {
            // A missing file starts from an empty object, so every property keeps its default. A
            // file that is not valid JSON makes JObject.Parse throw, and loading fails.
            prefs = File.Exists( FilePath ) ? JObject.Parse( File.ReadAllText( FilePath ) ) : new JObject();
            // Each Bind reads its saved value before it subscribes, so the value is in place
            // before the first save runs.
            Bind( nameof(Language), Language );
            Bind( nameof(PickMouseButton), PickMouseButton );
            Bind( nameof(DifficultyHudEnabled), DifficultyHudEnabled );
            Bind( nameof(MotionBlur), MotionBlur );
            Bind( nameof(CameraEdgeScrolling), CameraEdgeScrolling );
            Bind( nameof(CameraZoomInversion), CameraZoomInversion );
            Bind( nameof(CameraKeyboardSensitivity), CameraKeyboardSensitivity );
            Bind( nameof(CameraMouseSensitivity), CameraMouseSensitivity );
            Bind( nameof(Resolution), Resolution );
            Bind( nameof(CancelMouseButton), CancelMouseButton );
            Bind( nameof(CameraMovementMouseButton), CameraMovementMouseButton );
            Bind( nameof(CameraRotationMouseButton), CameraRotationMouseButton );
            Bind( nameof(DefaultAutoPayment), DefaultAutoPayment );
            Bind( nameof(SaveStoragesLimits), SaveStoragesLimits );
            Bind( nameof(AutoRemoveDisabledIngredients), AutoRemoveDisabledIngredients );
            Bind( nameof(SaveMainStorageLimits), SaveMainStorageLimits );
            Bind( nameof(AlertsBuildingLoss), AlertsBuildingLoss );
            Bind( nameof(AlertsAutopause), AlertsAutopause );
            Bind( nameof(ClearanceAutopause), ClearanceAutopause );
            Bind( nameof(DangerousGladeAutopause), DangerousGladeAutopause );
            Bind( nameof(DrizzleAutopause), DrizzleAutopause );
            Bind( nameof(ForbiddenGladeAutopause), ForbiddenGladeAutopause );
            Bind( nameof(NewcomersAutopause), NewcomersAutopause );
            Bind( nameof(RegularGladeAutopause), RegularGladeAutopause );
            Bind( nameof(StormAutopause), StormAutopause );
            Bind( nameof(TraderArrivalAutopause), TraderArrivalAutopause );
            Bind( nameof(TraderDepartureAutopause), TraderDepartureAutopause );
            return UniTask.CompletedTask;
        }

        void Bind<T>( string key, ReactiveProperty<T> property )
        {
            // The key must match the property name exactly. ToObject converts the token back to T.
            if ( prefs.TryGetValue( key, out var saved ) )
                property.Value = saved.ToObject<T>();

            // Subscribing to a ReactiveProperty fires at once with its current value, so Save runs
            // for every key during loading. A value already in the file is not written again, but
            // a default not yet in the file is. Setting a property to the value it already holds
            // raises nothing.
            property
                .Subscribe( value => Save( key, value ) )
                .AddTo( destroyDisposables );
        }

        void Save<T>( string key, T value )
        {
            // A null, such as Language before it is set, is stored as a JSON null.
            var token = value == null ? JValue.CreateNull() : JToken.FromObject( value );
            // prefs[key] is null for a key not yet in the file, and DeepEquals treats null as
            // different from any token, so a new key is always written. Example: MotionBlur set to
            // false while the file holds true gets past this check and is saved.
            if ( JToken.DeepEquals( prefs[ key ], token ) ) return;

            prefs[ key ] = token;
            // The whole object is rewritten as indented JSON each time, one file write per changed
            // preference.
            File.WriteAllText( FilePath, prefs.ToString() );
        }
    }
}
