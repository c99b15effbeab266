// Stand-in for the engine's UnityEngine.Assertions: as in the engine, a failed assertion is logged as an
// error and does not throw; EngineLoop.Errors keeps it for the host.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException( string message ) : base( message ) { }
    }

    /// <summary>
    /// Unity compiles these methods only when UNITY_ASSERTIONS is defined, but here every check
    /// runs in any build.
    /// </summary>
    public static class Assert
    {
        public static void IsTrue( bool condition, string message = null )
        {
            if ( !condition ) Fail( "Value was False", message );
        }

        public static void IsFalse( bool condition, string message = null )
        {
            if ( condition ) Fail( "Value was True", message );
        }

        public static void IsNull( object value, string message = null )
        {
            if ( !IsNullValue( value ) ) Fail( $"{value} was not Null", message );
        }

        public static void IsNotNull( object value, string message = null )
        {
            if ( IsNullValue( value ) ) Fail( "Value was Null", message );
        }

        public static void AreEqual<T>( T expected, T actual, string message = null )
        {
            if ( !Equals( expected, actual ) ) Fail( $"Values are not equal. Expected: {expected} == {actual}", message );
        }

        static bool IsNullValue( object value ) => value == null || value is Object o && !o;

        static void Fail( string what, string message )
        {
            var ex = new AssertionException( "Assertion failed. " + what + ( message == null ? "" : "\n" + message ) );
            EngineLoop.Errors.Add( ex );
            Debug.LogError( ex.Message );
        }
    }
}
