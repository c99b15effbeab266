/*
 * Type test negated, so it is true for null too.
 */
namespace Rendania
{
    public static class ObjectExtensions
    {
        public static bool IsNot<T>( this object value ) => value is not T;
    }
}
