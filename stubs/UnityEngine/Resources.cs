// Stand-in for the engine's Resources: Load(path) reads <path>.json (a text asset, or an asset referenced
// with no .json: any file <path>.*) from
// the Resources folder beside the program and fills a new object as the engine's serializer does. Loaded
// assets are kept, so a path gives the same object each time. An asset whose file names no "$type" is
// made as the type asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Folder => Path.Combine( AppContext.BaseDirectory, "Resources" );

        public static T Load<T>( string path ) where T : Object => (T)Load( path, typeof(T) );

        public static Object Load( string path, Type type )
        {
            var key = type == typeof(TextAsset) ? path + "#text" : path;
            if ( !cache.TryGetValue( key, out var asset ) || !asset )
            {
                asset = Read( path, type );
                if ( asset != null ) cache[ key ] = asset;
            }
            return type.IsInstanceOfType( asset ) ? asset : null;
        }

        public static ResourceRequest LoadAsync<T>( string path ) where T : Object => new ResourceRequest( Load<T>( path ) );

        static Object Read( string path, Type type )
        {
            var dir = Path.GetDirectoryName( Path.Combine( Folder, path ) );
            var file = Path.GetFileName( path );
            if ( !Directory.Exists( dir ) ) return null;

            var json = Path.Combine( dir, file + ".json" );
            if ( type == typeof(TextAsset) || type == typeof(Object) && !File.Exists( json ) )
            {
                var any = Directory.GetFiles( dir, file + ".*" ).FirstOrDefault();
                return any == null ? null : new TextAsset( File.ReadAllText( any ) ) { name = file };
            }

            if ( !File.Exists( json ) ) return null;

            var asset = EngineSerializer.Read( File.ReadAllText( json ), type );
            if ( string.IsNullOrEmpty( asset.name ) ) asset.name = file;
            return asset;
        }

        internal static void ClearCache() => cache.Clear();
    }

    public class AsyncOperation
    {
        Action<AsyncOperation> onCompleted;

        public bool isDone { get; internal set; } = true;

        /// <summary>Called when the operation finishes; at once if it has, as in the engine.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if ( isDone ) value( this );
                else onCompleted += value;
            }
            remove => onCompleted -= value;
        }

        internal void Finish()
        {
            isDone = true;
            onCompleted?.Invoke( this );
            onCompleted = null;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public ResourceRequest( Object asset ) => this.asset = asset;

        public Object asset { get; }
    }
}
