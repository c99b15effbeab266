using UnityEngine;

namespace Rendania
{
    // A field of the map is the unit square from its grid position; its centre is half a unit in
    public static class Constants
    {
        public static readonly Vector2 Vector2Zero = Vector2.zero;
        public static readonly Vector2 MinusFieldCenter = new Vector2( -0.5f, -0.5f );
        public static readonly Vector3 V3FieldCenter = new Vector3( 0.5f, 0f, 0.5f );
    }
}
