using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View
{
    // Makes views in code, as the engine's scenes and prefabs hold them: a view's object gets its component,
    // whose editor set-up (Reset, EditorSetUp) then makes and wires the children its paths name. Art stays blank.
    public static class ViewFactory
    {
        static readonly Dictionary<Type, Type> concreteTypes = new Dictionary<Type, Type>
        {
            { typeof(TMP_Text), typeof(TextMeshProUGUI) },
            { typeof(Graphic), typeof(Image) },
            { typeof(MaskableGraphic), typeof(Image) },
            { typeof(Selectable), typeof(Button) },
            { typeof(LayoutGroup), typeof(VerticalLayoutGroup) }
        };

        static GameObject workshop;

        /// <summary>
        /// The view wakes only once it is set up: under an inactive parent it is set up in place, else under an
        /// inactive object first.
        /// </summary>
        public static T Create<T>( Transform parent ) where T : Component
        {
            if ( workshop == null )
            {
                workshop = new GameObject( "ViewFactory" );
                workshop.SetActive( false );
            }

            var go = new GameObject( typeof(T).Name );
            var inPlace = parent != null && !parent.gameObject.activeInHierarchy;
            go.transform.SetParent( inPlace ? parent : workshop.transform, false );
            var view = Add<T>( go );
            go.transform.SetParent( parent, false );
            return view;
        }

        /// <summary>
        /// Gives a saved field of the view the value that the editor would.
        /// </summary>
        public static T Set<T>( T view, string field, object value ) where T : Component
        {
            view.GetType().GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ).SetValue( view, value );
            return view;
        }

        /// <summary>
        /// Runs the view's editor set-up again, so that it finds the parts added to it since.
        /// </summary>
        public static void SetUp( Component view ) => Run( view, "EditorSetUp" );

        /// <summary>
        /// Adds the view to an object of a view made in code.
        /// </summary>
        public static T Add<T>( GameObject go ) where T : Component => (T)Add( go, typeof(T) );

        internal static T Ensure<T>( Transform owner, string childPath, int parentLevel ) where T : UnityEngine.Object =>
            (T)Ensure( Child( owner, childPath, parentLevel ), typeof(T) );

        static UnityEngine.Object Ensure( Transform target, Type type ) =>
            type == typeof(GameObject) ? target.gameObject : target.GetComponent( type ) ?? Add( target.gameObject, type );

        internal static List<T> EnsureAll<T>( Transform owner, string childPath, int parentLevel ) where T : Component
        {
            var target = Child( owner, childPath, parentLevel );
            var found = target.GetComponentsInChildren<T>( true ).ToList();
            if ( found.Count == 0 && Add( new GameObject( typeof(T).Name ), typeof(T) ) is T first )
            {
                first.transform.SetParent( target, false );
                found.Add( first );
            }
            return found;
        }

        /// <summary>
        /// The child at the path ("Content/Header"), made where it is missing.
        /// </summary>
        static Transform Child( Transform owner, string childPath, int parentLevel )
        {
            var current = owner;
            for ( var i = 0; i < parentLevel && current.parent != null; i++ )
                current = current.parent;
            if ( string.IsNullOrEmpty( childPath ) )
                return current;

            foreach ( var part in childPath.Split( '/' ) )
            {
                var next = current.Find( part );
                if ( next == null )
                {
                    next = new GameObject( part ).transform;
                    next.SetParent( current, false );
                }
                current = next;
            }
            return current;
        }

        static Component Add( GameObject go, Type type )
        {
            if ( type.IsAbstract && !concreteTypes.TryGetValue( type, out type ) )
                return null;

            // As in the engine's UI, a button is made on its image
            if ( typeof(Selectable).IsAssignableFrom( type ) && go.GetComponent<Graphic>() == null )
                go.AddComponent<Image>();

            var component = go.AddComponent( type );
            Run( component, "Reset" );
            Run( component, "EditorSetUp" );
            FillEmptyFields( component );
            return component;
        }

        /// <summary>
        /// As the engine's serializer does, saved texts, lists and plain values start empty. What the editor
        /// would link and no set-up names: an engine part or a view gets a child named after its field (the
        /// shared tooltips are looked up instead), a texture or a material a blank one.
        /// </summary>
        static void FillEmptyFields( Component component )
        {
            for ( var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType )
            {
                foreach ( var field in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
                {
                    if ( field.GetValue( component ) is not null || !( field.IsPublic || field.IsDefined( typeof(SerializeField) ) ) )
                        continue;

                    var fieldType = field.FieldType;
                    if ( fieldType == typeof(string) )
                        field.SetValue( component, "" );
                    else if ( fieldType.IsArray )
                        field.SetValue( component, Array.CreateInstance( fieldType.GetElementType(), 0 ) );
                    else if ( IsSerializedValue( fieldType ) )
                        field.SetValue( component, Activator.CreateInstance( fieldType ) );
                    else if ( fieldType == typeof(Texture2D) )
                        field.SetValue( component, new Texture2D( 1, 1 ) { name = field.Name } );
                    else if ( fieldType == typeof(Material) )
                        field.SetValue( component, new Material { name = field.Name } );
                    else if ( fieldType == typeof(GameObject) || IsEnginePart( fieldType ) || IsOwnView( fieldType ) )
                        field.SetValue( component, Ensure( Child( component.transform, field.Name, 0 ), fieldType ) );
                }
            }
        }

        static bool IsSerializedValue( Type type ) =>
            !typeof(UnityEngine.Object).IsAssignableFrom( type ) && !type.IsAbstract && type.GetConstructor( Type.EmptyTypes ) != null &&
            ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || type.IsDefined( typeof(SerializableAttribute), false ) );

        static bool IsOwnView( Type type ) =>
            typeof(MonoBehaviour).IsAssignableFrom( type ) && type.Namespace?.StartsWith( "Rendania" ) == true &&
            !typeof(Tooltip).IsAssignableFrom( type ) && !typeof(WorldTooltip).IsAssignableFrom( type );

        static bool IsEnginePart( Type type ) =>
            typeof(Component).IsAssignableFrom( type ) && ( type.Namespace?.StartsWith( "UnityEngine" ) == true || type.Namespace == "TMPro" );

        static void Run( Component component, string message )
        {
            for ( var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType )
            {
                var method = type.GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
                if ( method == null ) continue;

                method.Invoke( component, null );
                return;
            }
        }
    }
}
