// Stand-in for the engine's RectInt: an integer rectangle given by its corner (x, y), width and height.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject( MemberSerialization.Fields )]
    public struct RectInt
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public RectInt( int x, int y, int width, int height )
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
