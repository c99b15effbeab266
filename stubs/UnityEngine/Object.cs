// Stand-in for the engine's UnityEngine.Object: names, destruction (a destroyed object compares equal
// to null, as in the engine) and cloning of objects and their components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string ownName;

        internal bool isDestroyed;

        public virtual string name
        {
            get => ownName;
            set => ownName = value;
        }

        public override string ToString() => $"{name} ({GetType().Name})";

        static bool IsNull( Object o ) => ReferenceEquals( o, null ) || o.isDestroyed;

        public static bool operator ==( Object a, Object b )
        {
            var an = IsNull( a );
            var bn = IsNull( b );
            if ( an || bn ) return an && bn;
            return ReferenceEquals( a, b );
        }

        public static bool operator !=( Object a, Object b ) => !( a == b );

        public static implicit operator bool( Object o ) => !IsNull( o );

        public override bool Equals( object other ) => other is Object o ? this == o : other == null && IsNull( this );

        public override int GetHashCode() => instanceId;

        public static void Destroy( Object obj, float t = 0f )
        {
            if ( IsNull( obj ) ) return;
            if ( t > 0f )
            {
                EngineLoop.After( t, () => Destroy( obj ) );
                return;
            }

            // Destroys at once, unlike Unity, where Destroy takes effect only after the current
            // Update loop, as only DestroyImmediate acts at once.
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() => isDestroyed = true;

        public static T Instantiate<T>( T original ) where T : Object => (T)CloneObject( original, null );

        public static T Instantiate<T>( T original, Transform parent ) where T : Object => (T)CloneObject( original, parent );

        static Object CloneObject( Object original, Transform parent )
        {
            if ( IsNull( original ) ) throw new ArgumentException( "The Object you want to instantiate is null." );

            if ( original is GameObject go )
                return go.Clone( parent );
            if ( original is Component c )
            {
                var cloneGo = c.gameObject.Clone( parent );
                return cloneGo.GetComponent( c.GetType() );
            }

            var copy = (Object)MemberwiseCloneOf( original );
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal static object MemberwiseCloneOf( object o ) =>
            typeof(object).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( o, null );

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.All.Where( g => g.activeInHierarchy ).SelectMany( g => g.GetComponents<T>() ).ToArray();
    }
}
