// Stand-in for the engine's Color: red, green, blue and alpha as floats from 0 to 1.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float r, float g, float b, float a )
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color( 1f, 1f, 1f, 1f );
    }
}
