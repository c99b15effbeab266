// Stand-in for the engine's Sprite, Texture2D, Material and Shader: assets that keep what they were given
// and draw nothing. A texture made from downloaded bytes decodes nothing; a PNG's header gives its size.
// A material's values are replaced, not changed, on every set, so a copy made by Instantiate keeps its own.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit ) =>
            new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit };
    }

    public class Texture2D : Object
    {
        public Texture2D( int width, int height )
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }

        internal static Texture2D FromBytes( byte[] data )
        {
            var png = data.Length >= 24 && data[ 1 ] == 'P' && data[ 2 ] == 'N' && data[ 3 ] == 'G';
            return png
                ? new Texture2D( BinaryPrimitives.ReadInt32BigEndian( data.AsSpan( 16 ) ), BinaryPrimitives.ReadInt32BigEndian( data.AsSpan( 20 ) ) )
                : new Texture2D( 0, 0 );
        }
    }

    public class Material : Object
    {
        ImmutableDictionary<string, object> values = ImmutableDictionary<string, object>.Empty;

        public void SetFloat( string name, float value ) => values = values.SetItem( name, value );
        public void SetColor( string name, Color value ) => values = values.SetItem( name, value );
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static void SetGlobalFloat( string name, float value ) => globals[ name ] = value;
        public static void SetGlobalVector( string name, Vector4 value ) => globals[ name ] = value;
    }
}
