using System.IO;

namespace Rendania
{
    // Reads JSON files saved by the game
    public static class JsonIO
    {
        public static T GetFromFile<T>( string path ) => JSON.FromJson<T>( File.ReadAllText( path ) );
    }
}
