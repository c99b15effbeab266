using System.Reflection;
using UnityEngine;

namespace Rendania.Controller
{
    // The objects of the game scene, made in code: each gets its component and the values of its saved
    // fields that the scene would hold
    public static class SceneObjects
    {
        public static T Create<T>( string name, Transform parent ) where T : Component
        {
            var go = new GameObject( name );
            go.transform.SetParent( parent, false );
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A saved field of the component, private ones too.
        /// </summary>
        public static T With<T>( this T component, string field, object value ) where T : Component
        {
            for ( var type = component.GetType(); type != null; type = type.BaseType )
            {
                var info = type.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
                if ( info == null )
                    continue;
                info.SetValue( component, value );
                break;
            }
            return component;
        }
    }
}
