// Part of the engine stand-in: the engine's serializer rules on top of Newtonsoft.Json. Public fields and
// [SerializeField] private ones are read (no properties, nothing [NonSerialized]); an object's "name" is
// read too. "$type" names a subclass by its type name, "$id"/"$ref" share one object between places, and
// a "$ref" to no "$id" is a reference to another asset by its Resources path, as the engine's are.
// Fields left out get the engine's defaults: "" for strings, empty arrays and lists, new [Serializable]
// objects; references to engine objects stay null. An asset whose "$type" is a component is a prefab: a game
// object under an inactive holder, outside the scene until Instantiate clones it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Reads assets from JSON with the engine's field rules and fills empty saved fields with
    /// defaults, both for assets and for components added at run time, and turns a component-typed
    /// asset into a prefab under a hidden holder. Unlike the engine's serializer, any field found
    /// here is filled from JSON when the JSON has it, including fields whose types the engine
    /// skips, such as a Dictionary or a class without [Serializable].
    /// </summary>
    public static class EngineSerializer
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new ShortNameBinder(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceResolverProvider = () => new AssetReferences()
        };

        static GameObject prefabs;

        public static Object Read( string json, Type type )
        {
            var named = Newtonsoft.Json.Linq.JObject.Parse( json ).Value<string>( "$type" );
            var componentType = named == null ? null : new ShortNameBinder().BindToType( null, named );
            if ( componentType != null && typeof(Component).IsAssignableFrom( componentType ) )
                return ReadPrefab( json, componentType );

            var asset = (Object)JsonConvert.DeserializeObject( json, type, settings );
            FillDefaults( asset );
            return asset;
        }

        static Component ReadPrefab( string json, Type type )
        {
            if ( !prefabs )
            {
                prefabs = new GameObject( "Prefabs" );
                prefabs.SetActive( false );
            }
            var prefab = new GameObject( "New Game Object" );
            prefab.transform.SetParent( prefabs.transform );
            var component = prefab.AddComponent( type );
            JsonConvert.PopulateObject( json, component, settings );
            FillDefaults( component );
            return component;
        }

        internal static void FillDefaults( object root ) => Fill( root, new HashSet<object>( ReferenceEqualityComparer.Instance ), 0 );

        static void Fill( object obj, HashSet<object> seen, int depth )
        {
            if ( obj == null || depth > 10 || !seen.Add( obj ) ) return;

            if ( obj is IList list && !( obj is string ) )
            {
                foreach ( var item in list ) Fill( item, seen, depth + 1 );
                return;
            }

            foreach ( var f in SerializedFields( obj.GetType() ) )
            {
                var value = f.GetValue( obj );
                if ( value == null )
                {
                    value = DefaultFor( f.FieldType );
                    if ( value == null ) continue;
                    f.SetValue( obj, value );
                }
                if ( !( value is Object ) || depth == 0 )
                    Fill( value, seen, depth + 1 );
            }
        }

        static object DefaultFor( Type type )
        {
            if ( type == typeof(string) ) return "";
            if ( type.IsArray ) return Array.CreateInstance( type.GetElementType(), 0 );
            if ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ) return Activator.CreateInstance( type );
            if ( typeof(Object).IsAssignableFrom( type ) || type.IsAbstract || type.IsInterface ) return null;
            if ( type.IsClass && type.IsDefined( typeof(SerializableAttribute), false ) && type.GetConstructor( Type.EmptyTypes ) != null )
                return Activator.CreateInstance( type );
            return null;
        }

        internal static IEnumerable<FieldInfo> SerializedFields( Type type )
        {
            for ( var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType )
                foreach ( var f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
                    if ( IsSerialized( f ) )
                        yield return f;
        }

        /// <summary>
        /// Auto-property backing fields are compiler-generated, so they are never read here, even
        /// with [field: SerializeField], which the engine does serialize.
        /// </summary>
        static bool IsSerialized( FieldInfo f ) =>
            !f.IsInitOnly && !f.IsDefined( typeof(NonSerializedAttribute), false ) && !f.IsDefined( typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false )
            && ( f.IsPublic || f.IsDefined( typeof(SerializeField), true ) );

        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers( Type objectType )
            {
                var members = SerializedFields( objectType ).Cast<MemberInfo>().ToList();
                if ( typeof(Object).IsAssignableFrom( objectType ) )
                    members.Add( typeof(Object).GetProperty( nameof(Object.name) ) );
                return members;
            }

            protected override JsonProperty CreateProperty( MemberInfo member, MemberSerialization memberSerialization )
            {
                var p = base.CreateProperty( member, memberSerialization );
                p.Readable = true;
                p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract( Type objectType )
            {
                var contract = base.CreateObjectContract( objectType );
                if ( contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface )
                    contract.DefaultCreator = () => Activator.CreateInstance( objectType, true );
                return contract;
            }
        }

        class AssetReferences : IReferenceResolver
        {
            readonly Dictionary<string, object> byId = new Dictionary<string, object>();

            public object ResolveReference( object context, string reference ) =>
                byId.TryGetValue( reference, out var found ) ? found
                    : Resources.Load( reference, typeof(Object) ) ?? throw new JsonSerializationException( $"No asset at {reference}" );

            public string GetReference( object context, object value ) => null;

            public bool IsReferenced( object context, object value ) => false;

            public void AddReference( object context, string reference, object value ) => byId[ reference ] = value;
        }

        class ShortNameBinder : ISerializationBinder
        {
            static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();

            public Type BindToType( string assemblyName, string typeName )
            {
                if ( found.TryGetValue( typeName, out var type ) ) return type;

                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany( a => { try { return a.GetTypes(); } catch ( ReflectionTypeLoadException e ) { return e.Types.Where( t => t != null ); } } )
                    .FirstOrDefault( t => t.FullName == typeName || t.Name == typeName );
                if ( type == null ) throw new JsonSerializationException( $"Unknown type {typeName}" );
                return found[ typeName ] = type;
            }

            public void BindToName( Type serializedType, out string assemblyName, out string typeName )
            {
                assemblyName = null;
                typeName = serializedType.Name;
            }
        }
    }
}
