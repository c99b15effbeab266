// Plain stand-in for the analytics service
namespace Rendania.Services
{
    public interface IAnalyticsService : IService
    {
        AnalyticsFunnel Funnel { get; }

        void ForceFlush();
    }

    public class AnalyticsService : MetaService, IAnalyticsService
    {
        /// <summary>
        /// Created with the service; every read returns the same funnel.
        /// </summary>
        public AnalyticsFunnel Funnel { get; } = new AnalyticsFunnel();

        /// <summary>
        /// Only logs that a flush was asked for.
        /// </summary>
        public void ForceFlush() => Log.Info( "[Analytics] Flushed" );
    }
}
