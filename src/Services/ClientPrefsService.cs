using System;
using System.Collections.Generic;
using System.IO;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IClientPrefsService : IService
    {
        ReactiveProperty<string> Language { get; }
    }

    // Player's preferences on this machine, saved on every change
    public class ClientPrefsService : Service, IClientPrefsService
    {
        const string FileName = "ClientPrefs.json";

        public ReactiveProperty<string> Language { get; } = new ReactiveProperty<string>();

        JObject prefs;

        static string FilePath => Path.Combine( Application.persistentDataPath, FileName );

        protected override UniTask OnLoading()
        {
            prefs = File.Exists( FilePath ) ? JObject.Parse( File.ReadAllText( FilePath ) ) : new JObject();
            Bind( nameof(Language), Language );
            return UniTask.CompletedTask;
        }

        void Bind<T>( string key, ReactiveProperty<T> property )
        {
            if ( prefs.TryGetValue( key, out var saved ) )
                property.Value = saved.ToObject<T>();

            property
                .Subscribe( value => Save( key, value ) )
                .AddTo( destroyDisposables );
        }

        void Save<T>( string key, T value )
        {
            var token = value == null ? JValue.CreateNull() : JToken.FromObject( value );
            if ( JToken.DeepEquals( prefs[ key ], token ) ) return;

            prefs[ key ] = token;
            File.WriteAllText( FilePath, prefs.ToString() );
        }
    }
}
