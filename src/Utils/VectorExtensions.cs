using UnityEngine;

namespace Rendania.Utils
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Steps between two fields of a hex grid in cube coordinates.
        /// </summary>
        public static int CubicDistanceTo( this Vector3Int from, Vector3Int to ) =>
            ( Mathf.Abs( from.x - to.x ) + Mathf.Abs( from.y - to.y ) + Mathf.Abs( from.z - to.z ) ) / 2;
    }
}
