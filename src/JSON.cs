/*
 * Turns objects into indented JSON and reads them back using Newtonsoft.Json.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;

namespace Rendania
{
    public static class JSON
    {
        public static string ToJson( object obj ) => JsonConvert.SerializeObject( obj, Formatting.Indented );

        public static T FromJson<T>( string json ) => JsonConvert.DeserializeObject<T>( json );

        public static UniTask<T> FromJsonAsync<T>( string json, CancellationToken token )
        {
            // The token is checked only once, before parsing. The parse itself runs synchronously
            // and cannot be cancelled partway through.
            token.ThrowIfCancellationRequested();
            return UniTask.FromResult( FromJson<T>( json ) );
        }
    }
}
