// Stand-in for the engine's Random: one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // Both ends can come out.
        public static float Range( float minInclusive, float maxInclusive ) =>
            minInclusive + ( maxInclusive - minInclusive ) * ( generator.Next( 0x1000001 ) / (float)0x1000000 );

        public static int Range( int minInclusive, int maxExclusive ) =>
            maxExclusive > minInclusive ? generator.Next( minInclusive, maxExclusive ) : minInclusive;
    }
}
