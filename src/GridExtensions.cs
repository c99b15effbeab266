using UnityEngine;

namespace Rendania
{
    // Between world positions on the ground and the fields of the map
    public static class GridExtensions
    {
        public static Vector2Int ToGrid( this Vector3 position ) => new Vector2Int( Mathf.FloorToInt( position.x ), Mathf.FloorToInt( position.z ) );

        /// <summary>
        /// The position of the field that holds the position.
        /// </summary>
        public static Vector3 RoundToGrid( this Vector3 position ) => position.ToGrid().ToWorld();
    }
}
