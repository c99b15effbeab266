using System;

namespace Rendania
{
    // The game's random numbers
    public static class RNG
    {
        static readonly Random random = new Random();

        public static float Float() => (float)random.NextDouble();

        public static float Float( float min, float max ) => min + Float() * ( max - min );

        /// <summary>
        /// From min up to, but not including, max.
        /// </summary>
        public static int Int( int min, int max ) => random.Next( min, max );

        public static bool Bool() => random.Next( 2 ) == 0;

        public static bool Roll( float chance ) => Float() < chance;
    }
}
