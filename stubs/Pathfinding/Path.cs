// Stand-in for the pathfinding package's paths: a path is the straight line from start to end, one node
// a unit along it (both ends included); a node's position is an Int3 in thousandths of a unit.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate( Path p );

    public class Path
    {
        public readonly List<GraphNode> path = new List<GraphNode>();

        internal Path( Vector3 start, Vector3 end )
        {
            var steps = Mathf.CeilToInt( Mathf.Max( Mathf.Abs( end.x - start.x ), Mathf.Abs( end.z - start.z ) ) );
            for ( var i = 0; i <= steps; i++ )
                path.Add( new GraphNode( steps == 0 ? start : Vector3.Lerp( start, end, (float)i / steps ) ) );
        }
    }

    public class GraphNode
    {
        public readonly Int3 position;

        internal GraphNode( Vector3 position )
        {
            this.position = (Int3)position;
        }
    }

    public readonly struct Int3
    {
        const float Precision = 1000f;
        readonly int x, y, z;

        Int3( int x, int y, int z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static explicit operator Int3( Vector3 v ) =>
            new Int3( Mathf.RoundToInt( v.x * Precision ), Mathf.RoundToInt( v.y * Precision ), Mathf.RoundToInt( v.z * Precision ) );

        public static explicit operator Vector3( Int3 i ) => new Vector3( i.x / Precision, i.y / Precision, i.z / Precision );
    }
}
