namespace Rendania
{
    public static class StringExtensions
    {
        public static bool IsNone( this string value ) => string.IsNullOrEmpty( value );
    }
}
