// Stand-in for the engine's Vector3: a 3D vector with the engine's arithmetic, approximate ==, damping and lerp.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3( 0f, 0f, 0f );
        public static Vector3 one => new Vector3( 1f, 1f, 1f );
        public static Vector3 up => new Vector3( 0f, 1f, 0f );
        public static Vector3 right => new Vector3( 1f, 0f, 0f );
        public static Vector3 left => new Vector3( -1f, 0f, 0f );
        public static Vector3 forward => new Vector3( 0f, 0f, 1f );

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt( sqrMagnitude );

        public Vector3 normalized
        {
            get
            {
                var m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public void Normalize() => this = normalized;

        public static float Dot( Vector3 a, Vector3 b ) => a.x * b.x + a.y * b.y + a.z * b.z;

        /// <summary>
        /// Internal here, unlike Unity, where Vector3.Cross is public.
        /// </summary>
        internal static Vector3 Cross( Vector3 a, Vector3 b ) =>
            new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );

        public static float Distance( Vector3 a, Vector3 b ) => ( a - b ).magnitude;

        public static Vector3 Scale( Vector3 a, Vector3 b ) => new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );

        public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) => a + ( b - a ) * Mathf.Clamp01( t );

        public static Vector3 MoveTowards( Vector3 current, Vector3 target, float maxDistanceDelta )
        {
            var diff = target - current;
            var dist = diff.magnitude;
            return dist <= maxDistanceDelta || dist == 0f ? target : current + diff / dist * maxDistanceDelta;
        }

        // A critically damped spring: moves toward target in about smoothTime, never faster than maxSpeed.
        public static Vector3 SmoothDamp( Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime )
        {
            smoothTime = Mathf.Max( 0.0001f, smoothTime );
            var omega = 2f / smoothTime;
            var k = omega * deltaTime;
            var decay = 1f / ( 1f + k + 0.48f * k * k + 0.235f * k * k * k );
            var change = current - target;
            var maxChange = maxSpeed * smoothTime;
            if ( change.sqrMagnitude > maxChange * maxChange )
                change = change.normalized * maxChange;
            var goal = current - change;
            var temp = ( currentVelocity + change * omega ) * deltaTime;
            currentVelocity = ( currentVelocity - temp * omega ) * decay;
            var output = goal + ( change + temp ) * decay;
            if ( Dot( target - current, output - target ) > 0f )
            {
                output = target;
                currentVelocity = zero;
            }
            return output;
        }

        public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
        public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
        public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );
        public static Vector3 operator /( Vector3 a, float d ) => new Vector3( a.x / d, a.y / d, a.z / d );

        public static bool operator ==( Vector3 a, Vector3 b ) => ( a - b ).sqrMagnitude < 1e-10f;
        public static bool operator !=( Vector3 a, Vector3 b ) => !( a == b );

        public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );
        public static implicit operator Vector3( Vector2 v ) => new Vector3( v.x, v.y, 0f );

        public bool Equals( Vector3 other ) => x == other.x && y == other.y && z == other.z;
        public override bool Equals( object obj ) => obj is Vector3 v && Equals( v );
        public override int GetHashCode() => HashCode.Combine( x, y, z );

        public override string ToString() =>
            string.Format( CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z );
    }
}
