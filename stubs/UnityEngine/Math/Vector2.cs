// Stand-in for the engine's Vector2: a 2D vector with the engine's arithmetic.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2( float x, float y )
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2( 0f, 0f );
        public static Vector2 one => new Vector2( 1f, 1f );

        public float sqrMagnitude => x * x + y * y;
        public float magnitude => MathF.Sqrt( sqrMagnitude );

        public static float Distance( Vector2 a, Vector2 b ) => ( a - b ).magnitude;

        public static Vector2 Scale( Vector2 a, Vector2 b ) => new Vector2( a.x * b.x, a.y * b.y );

        public static Vector2 operator +( Vector2 a, Vector2 b ) => new Vector2( a.x + b.x, a.y + b.y );
        public static Vector2 operator -( Vector2 a, Vector2 b ) => new Vector2( a.x - b.x, a.y - b.y );
        public static Vector2 operator *( Vector2 a, float d ) => new Vector2( a.x * d, a.y * d );

        /// <summary>
        /// Equals compares exactly, as in Unity; this stub declares no == operator for Vector2,
        /// unlike Unity, whose == treats vectors within a tiny distance as equal.
        /// </summary>
        public bool Equals( Vector2 other ) => x == other.x && y == other.y;
        public override bool Equals( object obj ) => obj is Vector2 v && Equals( v );
        public override int GetHashCode() => HashCode.Combine( x, y );

        public override string ToString() =>
            string.Format( CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y );
    }
}
