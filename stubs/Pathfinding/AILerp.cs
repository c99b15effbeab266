// Stand-in for the pathfinding package's AILerp: each frame it walks its transform in a straight line
// toward the destination at speed units a second, facing where it goes while enableRotation is on.
using UnityEngine;

namespace Pathfinding
{
    public class AILerp : MonoBehaviour
    {
        public float speed = 3f;
        public bool enableRotation = true;

        /// <summary>Unset (infinitely far) until a destination is given.</summary>
        public Vector3 destination { get; set; } = new Vector3( float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity );
        public bool isStopped { get; set; }
        public bool reachedDestination => transform.position == destination;

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        void Update()
        {
            var from = transform.position;
            if ( isStopped || float.IsInfinity( destination.x ) || from == destination ) return;

            transform.position = Vector3.MoveTowards( from, destination, speed * Time.deltaTime );
            var heading = new Vector3( destination.x - from.x, 0f, destination.z - from.z );
            if ( enableRotation && heading.sqrMagnitude > 0f )
                transform.rotation = Quaternion.LookRotation( heading, Vector3.up );
        }
    }
}
