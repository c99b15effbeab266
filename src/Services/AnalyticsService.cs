namespace Rendania.Services
{
    public interface IAnalyticsService : IService
    {
        AnalyticsFunnel Funnel { get; }

        void ForceFlush();
    }

    // Plain stand-in for the analytics service: no analytics backend is part of this program, so a flush
    // sends nothing and only says so.
    public class AnalyticsService : MetaService, IAnalyticsService
    {
        public AnalyticsFunnel Funnel { get; } = new AnalyticsFunnel();

        public void ForceFlush() => Log.Info( "[Analytics] Flushed" );
    }
}
