// Plain stand-in for the analytics service's funnel
namespace Rendania.Services
{
    public class AnalyticsFunnel
    {
        public void IntroStarted() => Log.Info( "[Analytics] Intro started" );

        public void IntroFinished() => Log.Info( "[Analytics] Intro finished" );
    }
}
