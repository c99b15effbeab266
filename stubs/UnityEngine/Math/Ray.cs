// Stand-in for the engine's Ray and Plane: a half-line and an infinite plane, and where the one meets the other.
namespace UnityEngine
{
    public struct Ray
    {
        public Ray( Vector3 origin, Vector3 direction )
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Vector3 GetPoint( float distance ) => origin + direction * distance;
    }

    public struct Plane
    {
        readonly Vector3 normal;
        readonly float distance;

        public Plane( Vector3 inNormal, Vector3 inPoint )
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot( normal, inPoint );
        }

        /// <summary>False when the ray runs along the plane or away from it.</summary>
        public bool Raycast( Ray ray, out float enter )
        {
            var along = Vector3.Dot( ray.direction, normal );
            enter = 0f;
            if ( Mathf.Approximately( along, 0f ) ) return false;
            enter = -( Vector3.Dot( ray.origin, normal ) + distance ) / along;
            return enter > 0f;
        }
    }
}
