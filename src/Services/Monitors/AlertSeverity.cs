/*
 * The two severity levels a news item can carry: info and warning.
 */
namespace Rendania.Services.Monitors
{
    public enum AlertSeverity
    {
        Info,
        Warning
    }
}
