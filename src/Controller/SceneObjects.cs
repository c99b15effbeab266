using System.Reflection;
using UnityEngine;

namespace Rendania.Controller
{
    // The objects of the game scene are made in code: a saved field that the scene would set is set here
    public static class SceneObjects
    {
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
