// Stand-in for the engine's Screen and Cursor: the screen's size and dpi are what the host set through
// EngineLoop.SetScreen (1920x1080, 96 dpi by default); the cursor keeps the texture it was given.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 96f;
    }

    public static class Cursor
    {
        internal static Texture2D texture;

        public static void SetCursor( Texture2D texture, Vector2 hotspot, CursorMode cursorMode ) => Cursor.texture = texture;
    }

    public enum CursorMode
    {
        Auto
    }

    public static partial class EngineLoop
    {
        public static void SetScreen( int width, int height, float dpi = 96f )
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        /// <summary>The texture the program last gave the cursor.</summary>
        public static Texture2D CursorTexture => Cursor.texture;
    }
}
