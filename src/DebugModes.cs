using Rendania.Controller;

namespace Rendania
{
    // Debug switches come from the build data
    public static class DebugModes
    {
        public static bool Assertions => MainController.Instance != null && MainController.Instance.Build.assertions;
        public static bool DeepLogs => MainController.Instance != null && MainController.Instance.Build.deepLogs;
    }
}
