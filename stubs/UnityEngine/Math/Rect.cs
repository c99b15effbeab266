// Stand-in for the engine's Rect: a float rectangle given by its corner (x, y), width and height.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect( float x, float y, float width, float height )
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2( width, height );
    }
}
