/*
 * Keeps a grid of fields, all of them grass after SetUp, and a parallel grid holding the map
 * object on each field, plus the fields each object took. SetUp must run before any query, because
 * both grids are created there. Place marks an object's rectangle and Remove clears exactly the
 * fields Place recorded, so IsTraversable, IsFieldEmpty and GetObjectOn read the object grid as
 * Place and Remove leave it.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IMapService : IService
    {
        Map<Field> Fields { get; }

        void SetUp( int width, int height );
        bool InBounds( Vector3 position );
        bool IsTraversable( Vector2Int field );
        bool IsFieldEmpty( Vector2Int field );
        MB GetObjectOn( Vector2Int field );
        bool CanPlaceOnGrid( BuildingModel model, Vector2Int field );
        void Place( MB mapObject, Vector2Int field, Vector2Int size );
        void Remove( MB mapObject );
    }

    // The fields of the map and what stands on each: a building, a tree, a road
    public class MapService : GameService, IMapService
    {
        /// <summary>
        /// The fields each object took, so Remove can clear them without recomputing its size; only
        /// in-bounds fields are recorded.
        /// </summary>
        readonly Dictionary<MB, List<Vector2Int>> taken = new Dictionary<MB, List<Vector2Int>>();
        Map<MB> objects;

        public Map<Field> Fields { get; private set; }

        public void SetUp( int width, int height )
        {
            Fields = new Map<Field>( width, height );
            objects = new Map<MB>( width, height );
            for ( var x = 0; x < width; x++ )
                for ( var y = 0; y < height; y++ )
                    Fields.Set( x, y, new Field( x, y, FieldType.Grass ) );
        }

        public bool InBounds( Vector3 position ) => Fields.InBounds( position.ToGrid() );

        /// <summary>
        /// A villager walks over every field of the map but those under a building.
        /// </summary>
        public bool IsTraversable( Vector2Int field ) => Fields.InBounds( field ) && !( objects.Get( field ) is Building );

        public bool IsFieldEmpty( Vector2Int field ) => Fields.InBounds( field ) && objects.Get( field ) == null;

        public MB GetObjectOn( Vector2Int field ) => Fields.InBounds( field ) ? objects.Get( field ) : null;

        public bool CanPlaceOnGrid( BuildingModel model, Vector2Int field )
        {
            // Every field of the model's rectangle, counted up and right from the given corner,
            // must be in bounds and empty; e.g. a 2x3 model at (5,5) checks (5,5) through (6,7).
            for ( var x = 0; x < model.size.x; x++ )
                for ( var y = 0; y < model.size.y; y++ )
                    if ( !IsFieldEmpty( field + new Vector2Int( x, y ) ) )
                        return false;
            return true;
        }

        public void Place( MB mapObject, Vector2Int field, Vector2Int size )
        {
            var fields = new List<Vector2Int>();
            for ( var x = 0; x < size.x; x++ )
                for ( var y = 0; y < size.y; y++ )
                {
                    var f = field + new Vector2Int( x, y );
                    // Fields off the map are skipped, so an object lying partly outside is placed
                    // only on its in-bounds part.
                    if ( !Fields.InBounds( f ) )
                        continue;
                    objects.Set( f.x, f.y, mapObject );
                    fields.Add( f );
                }
            taken[mapObject] = fields;
        }

        public void Remove( MB mapObject )
        {
            // An object that was never placed, or was already removed, is ignored.
            if ( !taken.Remove( mapObject, out var fields ) )
                return;
            foreach ( var f in fields )
                objects.Set( f.x, f.y, null );
        }
    }
}
