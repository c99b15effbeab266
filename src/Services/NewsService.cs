using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.Services
{
    public interface INewsService : IService
    {
        void PublishNews( string news, string briefing, AlertSeverity severity, IBroadcaster broadcaster = null );
        void PublishNews( string news, AlertSeverity severity, Sprite icon = null, IBroadcaster broadcaster = null );
    }

    // The news of the settlement; a running build without the HUD's alerts writes them to the log
    public class NewsService : GameService, INewsService
    {
        public void PublishNews( string news, string briefing, AlertSeverity severity, IBroadcaster broadcaster = null ) =>
            Log.Info( $"[News] {severity}: {news} - {briefing}" );

        public void PublishNews( string news, AlertSeverity severity, Sprite icon = null, IBroadcaster broadcaster = null ) =>
            Log.Info( $"[News] {severity}: {news}" );
    }
}
