// Stand-in for the engine's Vector3Int: an integer triple (world map cube coordinates) with exact equality.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Vector3Int : IEquatable<Vector3Int>
    {
        public int x;
        public int y;
        public int z;

        public Vector3Int( int x, int y, int z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3Int zero => new Vector3Int( 0, 0, 0 );

        public static bool operator ==( Vector3Int a, Vector3Int b ) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=( Vector3Int a, Vector3Int b ) => !( a == b );

        public bool Equals( Vector3Int other ) => this == other;
        public override bool Equals( object obj ) => obj is Vector3Int v && this == v;
        /// <summary>
        /// Unlike Unity's, this hash changes between runs.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine( x, y, z );

        public override string ToString() => $"({x}, {y}, {z})";
    }
}
