using UnityEngine;

namespace Rendania
{
    public static class Vector2IntExtensions
    {
        /// <summary>
        /// A field of the map as a point of the world.
        /// </summary>
        public static Vector3 ToWorld( this Vector2Int field ) => new Vector3( field.x, 0f, field.y );

        public static Vector3 ToWorldCenter( this Vector2Int field ) => field.ToWorld() + Constants.V3FieldCenter;

        /// <summary>
        /// A random number of the range from x to y, both included.
        /// </summary>
        public static int Random( this Vector2Int range ) => RNG.Int( range.x, range.y + 1 );

        public static float Random( this Vector2 range ) => RNG.Float( range.x, range.y );
    }
}
