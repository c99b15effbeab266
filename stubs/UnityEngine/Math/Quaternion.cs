// Stand-in for the engine's Quaternion: rotations with the engine's conventions (Euler angles in degrees,
// applied z, then x, then y; LookRotation turns +z to the given direction).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Quaternion math in plain floats, with Euler composing the y, x and z axis turns as y * x * z
    /// and the vector product rotating by the standard unit-quaternion formula.
    /// </summary>
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion( float x, float y, float z, float w )
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion( 0f, 0f, 0f, 1f );

        public static Quaternion Euler( float x, float y, float z ) =>
            Axis( 0, 1, 0, y ) * Axis( 1, 0, 0, x ) * Axis( 0, 0, 1, z );

        static Quaternion Axis( float ax, float ay, float az, float degrees )
        {
            var half = degrees * Mathf.Deg2Rad * 0.5f;
            var s = MathF.Sin( half );
            return new Quaternion( ax * s, ay * s, az * s, MathF.Cos( half ) );
        }

        public Vector3 eulerAngles
        {
            get
            {
                var m12 = 2f * ( y * z - w * x );
                float ex, ey, ez;
                if ( MathF.Abs( m12 ) < 0.99999f )
                {
                    ex = MathF.Asin( -m12 );
                    ey = MathF.Atan2( 2f * ( x * z + w * y ), 1f - 2f * ( x * x + y * y ) );
                    ez = MathF.Atan2( 2f * ( x * y + w * z ), 1f - 2f * ( x * x + z * z ) );
                }
                else
                {
                    ex = m12 < 0f ? MathF.PI / 2f : -MathF.PI / 2f;
                    ey = MathF.Atan2( -2f * ( x * z - w * y ), 1f - 2f * ( y * y + z * z ) );
                    ez = 0f;
                }
                return new Vector3( Degrees( ex ), Degrees( ey ), Degrees( ez ) );
            }
        }

        static float Degrees( float radians )
        {
            var d = radians * Mathf.Rad2Deg % 360f;
            return d < 0f ? d + 360f : d + 0f;
        }

        /// <summary>
        /// A zero forward returns identity silently here, where the engine also logs that the
        /// viewing vector is zero; upwards has no Vector3.up default, unlike the engine's
        /// one-argument overload.
        /// </summary>
        public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
        {
            var f = forward.normalized;
            if ( f.sqrMagnitude == 0f ) return identity;
            var r = Vector3.Cross( upwards, f ).normalized;
            if ( r.sqrMagnitude == 0f )
                r = Vector3.Cross( MathF.Abs( f.x ) < 0.9f ? Vector3.right : Vector3.up, f ).normalized;
            var u = Vector3.Cross( f, r );

            // The rotation matrix has the columns r, u, f.
            var trace = r.x + u.y + f.z;
            if ( trace > 0f )
            {
                var s = MathF.Sqrt( trace + 1f ) * 2f;
                return new Quaternion( ( u.z - f.y ) / s, ( f.x - r.z ) / s, ( r.y - u.x ) / s, 0.25f * s );
            }
            if ( r.x > u.y && r.x > f.z )
            {
                var s = MathF.Sqrt( 1f + r.x - u.y - f.z ) * 2f;
                return new Quaternion( 0.25f * s, ( u.x + r.y ) / s, ( f.x + r.z ) / s, ( u.z - f.y ) / s );
            }
            if ( u.y > f.z )
            {
                var s = MathF.Sqrt( 1f + u.y - r.x - f.z ) * 2f;
                return new Quaternion( ( u.x + r.y ) / s, 0.25f * s, ( f.y + u.z ) / s, ( f.x - r.z ) / s );
            }
            var t = MathF.Sqrt( 1f + f.z - r.x - u.y ) * 2f;
            return new Quaternion( ( f.x + r.z ) / t, ( f.y + u.z ) / t, 0.25f * t, ( r.y - u.x ) / t );
        }

        static float Dot( Quaternion a, Quaternion b ) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static float Angle( Quaternion a, Quaternion b )
        {
            var dot = MathF.Min( MathF.Abs( Dot( a, b ) ), 1f );
            return dot > 0.999999f ? 0f : MathF.Acos( dot ) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse( Quaternion q )
        {
            var n = Dot( q, q );
            return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
        }

        public static Quaternion Slerp( Quaternion a, Quaternion b, float t )
        {
            t = Mathf.Clamp01( t );
            var dot = Dot( a, b );
            if ( dot < 0f )
            {
                b = new Quaternion( -b.x, -b.y, -b.z, -b.w );
                dot = -dot;
            }
            float wa, wb;
            if ( dot > 0.9995f )
            {
                wa = 1f - t;
                wb = t;
            }
            else
            {
                var theta = MathF.Acos( dot );
                var sin = MathF.Sin( theta );
                wa = MathF.Sin( ( 1f - t ) * theta ) / sin;
                wb = MathF.Sin( t * theta ) / sin;
            }
            var q = new Quaternion( wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w );
            var len = MathF.Sqrt( Dot( q, q ) );
            return new Quaternion( q.x / len, q.y / len, q.z / len, q.w / len );
        }

        /// <summary>
        /// The step goes through the clamped Slerp, so a negative maxDegreesDelta leaves from
        /// unchanged, whereas the engine's version moves away from to.
        /// </summary>
        public static Quaternion RotateTowards( Quaternion from, Quaternion to, float maxDegreesDelta )
        {
            var angle = Angle( from, to );
            return angle == 0f ? to : Slerp( from, to, maxDegreesDelta / angle );
        }

        public static Quaternion operator *( Quaternion a, Quaternion b ) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );

        public static Vector3 operator *( Quaternion q, Vector3 v )
        {
            var axis = new Vector3( q.x, q.y, q.z );
            var t = Vector3.Cross( axis, v ) * 2f;
            return v + t * q.w + Vector3.Cross( axis, t );
        }
    }
}
