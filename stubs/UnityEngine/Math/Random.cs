// Stand-in for the engine's Random: one shared generator; InitState seeds it so runs can repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState( int seed ) => generator = new System.Random( seed );

        // Both ends can come out.
        public static float Range( float minInclusive, float maxInclusive ) =>
            minInclusive + ( maxInclusive - minInclusive ) * ( generator.Next( 0x1000001 ) / (float)0x1000000 );

        public static int Range( int minInclusive, int maxExclusive ) =>
            maxExclusive > minInclusive ? generator.Next( minInclusive, maxExclusive ) : minInclusive;
    }
}
