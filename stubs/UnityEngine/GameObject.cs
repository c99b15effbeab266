// Stand-in for the engine's GameObject: holds components, runs their Awake/OnEnable/OnDisable/OnDestroy
// messages as the engine does, keeps the active state of the hierarchy and clones itself for Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every live game object in one list for Find and Reset, with the transform always at
    /// component index 0, and sends component messages on add, activation, destroy and clone.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;

        public GameObject( string name )
        {
            this.name = name;
            // Every object here gets a RectTransform as its transform, whereas the engine gives a
            // new object a plain Transform unless a RectTransform is added.
            var rect = new RectTransform();
            rect.Attach( this );
            components.Add( rect );
            All.Add( this );
        }

        public Transform transform => (Transform)components[ 0 ];
        /// <summary>
        /// Any string is accepted as a tag here; the engine throws when the tag is not in its tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => !isDestroyed && activeSelfValue && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy );

        public T AddComponent<T>() where T : Component => (T)AddComponent( typeof(T) );

        public Component AddComponent( Type type )
        {
            if ( typeof(Transform).IsAssignableFrom( type ) )
                return transform;

            var component = (Component)Activator.CreateInstance( type, true );
            // As the engine does, saved fields left empty get their defaults (a serializable object, an empty list)
            if ( component is MonoBehaviour )
                EngineSerializer.FillDefaults( component );
            component.Attach( this );
            components.Add( component );
            if ( component is MonoBehaviour mb )
                mb.Awaken();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent( Type type ) => components.FirstOrDefault( type.IsInstanceOfType );

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>( bool includeInactive = false ) => GetComponentsInChildren<T>( includeInactive ).FirstOrDefault();

        public T[] GetComponentsInChildren<T>( bool includeInactive = false )
        {
            var found = new List<T>();
            Collect( this, includeInactive, found );
            return found.ToArray();
        }

        static void Collect<T>( GameObject go, bool includeInactive, List<T> found )
        {
            if ( !includeInactive && !go.activeInHierarchy ) return;
            found.AddRange( go.components.OfType<T>() );
            foreach ( var child in go.transform.Children )
                Collect( child.gameObject, includeInactive, found );
        }

        public void SetActive( bool value )
        {
            if ( activeSelfValue == value ) return;

            var wasActive = activeInHierarchy;
            activeSelfValue = value;
            var isActive = activeInHierarchy;
            if ( wasActive != isActive )
                PropagateActive( isActive );
        }

        internal void PropagateActive( bool isActive )
        {
            foreach ( var mb in components.OfType<MonoBehaviour>().ToArray() )
                mb.OnHierarchyActive( isActive );
            foreach ( var child in transform.Children.ToArray() )
                if ( child.gameObject.activeSelf )
                    child.gameObject.PropagateActive( isActive );
        }

        internal IEnumerable<Component> Components => components;

        internal void RemoveComponent( Component component ) => components.Remove( component );

        internal override void DestroyNow()
        {
            if ( isDestroyed ) return;

            foreach ( var child in transform.Children.ToArray() )
                child.gameObject.DestroyNow();

            var wasActive = activeInHierarchy;
            foreach ( var c in components.ToArray() )
            {
                if ( c is MonoBehaviour mb )
                    mb.Kill( wasActive );
                c.isDestroyed = true;
            }

            transform.SetParent( null );
            isDestroyed = true;
            All.Remove( this );
        }

        /// <summary>
        /// Only an exact name match is found here; the engine's Find also reads a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find( string name ) => All.FirstOrDefault( g => g.name == name && g.activeInHierarchy );

        internal GameObject Clone( Transform parent )
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree( this, map );
            clone.name = name + "(Clone)";
            foreach ( var pair in map )
                if ( pair.Value is Component c && !( c is Transform ) )
                    Remap( c, map );
            if ( parent != null )
                clone.transform.SetParent( parent, false );
            clone.Wake();
            return clone;
        }

        static GameObject CloneTree( GameObject original, Dictionary<Object, Object> map )
        {
            var copy = new GameObject( original.name ) { tag = original.tag };
            copy.activeSelfValue = original.activeSelfValue;
            original.transform.CopyTo( copy.transform );
            map[ original ] = copy;
            map[ original.transform ] = copy.transform;
            foreach ( var c in original.components.Skip( 1 ) )
            {
                // As in the engine, a clone starts from its constructor and gets copies of the saved fields.
                var cc = (Component)Activator.CreateInstance( c.GetType(), true );
                foreach ( var f in EngineSerializer.SerializedFields( c.GetType() ) )
                    f.SetValue( cc, CopyValue( f.GetValue( c ) ) );
                if ( c is Behaviour b ) ( (Behaviour)cc ).enabled = b.enabled;
                cc.Attach( copy );
                copy.components.Add( cc );
                map[ c ] = cc;
            }
            foreach ( var child in original.transform.Children )
            {
                var childCopy = CloneTree( child.gameObject, map );
                childCopy.transform.SetParent( copy.transform, false );
            }
            return copy;
        }

        static object CopyValue( object value )
        {
            // Arrays and lists are copied shallowly here, so a clone shares their [Serializable]
            // class elements with the original, while the engine's Instantiate gives the clone its
            // own copies.
            if ( value is Array array ) return array.Clone();
            if ( value is System.Collections.IList list && value.GetType().IsGenericType ) return Activator.CreateInstance( value.GetType(), list );
            if ( value != null && !( value is Object ) && !( value is string ) && value.GetType().IsClass && value.GetType().IsDefined( typeof(SerializableAttribute), false ) )
                return MemberwiseCloneOf( value );
            return value;
        }

        static void Remap( Component c, Dictionary<Object, Object> map )
        {
            for ( var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType )
            {
                foreach ( var f in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
                {
                    var value = f.GetValue( c );
                    if ( value is Object o && map.TryGetValue( o, out var mapped ) )
                        f.SetValue( c, mapped );
                    else if ( value is System.Collections.IList list && f.FieldType != typeof(string) && list.Count > 0 && list.Cast<object>().Any( e => e is Object eo && map.ContainsKey( eo ) ) )
                    {
                        var copy = value is Array arr ? (System.Collections.IList)arr.Clone() : (System.Collections.IList)Activator.CreateInstance( value.GetType(), list );
                        for ( var i = 0; i < copy.Count; i++ )
                            if ( copy[ i ] is Object eo && map.TryGetValue( eo, out var m ) )
                                copy[ i ] = m;
                        f.SetValue( c, copy );
                    }
                }
            }
        }

        void Wake()
        {
            foreach ( var mb in components.OfType<MonoBehaviour>().ToArray() )
                mb.Awaken();
            foreach ( var child in transform.Children.ToArray() )
                child.gameObject.Wake();
        }
    }}
