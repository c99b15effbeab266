// Stand-in for the engine's Mathf: float helpers; RoundToInt rounds halves to even, as the engine does.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Epsilon is always float.Epsilon here, while the engine uses the smallest normal float on
    /// platforms that flush denormals to zero.
    /// </summary>
    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Clamp( float value, float min, float max ) => value < min ? min : value > max ? max : value;
        public static int Clamp( int value, int min, int max ) => value < min ? min : value > max ? max : value;
        public static float Clamp01( float value ) => Clamp( value, 0f, 1f );
        public static float Atan2( float y, float x ) => MathF.Atan2( y, x );

        public static float Min( float a, float b ) => a < b ? a : b;
        public static int Min( int a, int b ) => a < b ? a : b;
        public static float Max( float a, float b ) => a > b ? a : b;
        public static int Max( int a, int b ) => a > b ? a : b;

        public static float Abs( float f ) => Math.Abs( f );
        public static int Abs( int value ) => Math.Abs( value );

        public static int RoundToInt( float f ) => (int)Math.Round( f );
        public static int FloorToInt( float f ) => (int)Math.Floor( f );
        public static int CeilToInt( float f ) => (int)Math.Ceiling( f );

        public static float Lerp( float a, float b, float t ) => a + ( b - a ) * Clamp01( t );

        public static bool Approximately( float a, float b ) =>
            Math.Abs( b - a ) < Math.Max( 1e-6f * Math.Max( Math.Abs( a ), Math.Abs( b ) ), Epsilon * 8f );
    }
}
