// Stand-in for the engine's ScriptableObject: a data asset, created by CreateInstance or filled from JSON
// by Resources.Load.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance( typeof(T) );

        public static ScriptableObject CreateInstance( Type type )
        {
            var so = (ScriptableObject)Activator.CreateInstance( type, true );
            so.name = "";
            EngineSerializer.FillDefaults( so );
            return so;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset( string text ) => this.text = text;

        public string text { get; }
    }
}
