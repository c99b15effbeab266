// Stand-in for the pathfinding package's Seeker: computes a straight path (see Path) and hands it to the
// callback in the next frame, as the package finishes paths later; a destroyed seeker hands nothing.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        public void StartPath( Vector3 start, Vector3 end, OnPathDelegate callback )
        {
            var path = new Path( start, end );
            EngineLoop.After( 0f, () =>
            {
                if ( this )
                    callback?.Invoke( path );
            } );
        }
    }
}
