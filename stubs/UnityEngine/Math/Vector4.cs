// Stand-in for the engine's Vector4: four floats, as shader vectors take them; a Vector2 widens into one.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4( float x, float y, float z, float w )
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector4( Vector2 v ) => new Vector4( v.x, v.y, 0f, 0f );
    }
}
