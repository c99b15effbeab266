namespace Rendania.Services
{
    // Part of the analytics stand-in: the steps a new player goes through; each is only logged
    public class AnalyticsFunnel
    {
        public void IntroStarted() => Log.Info( "[Analytics] Intro started" );

        public void IntroFinished() => Log.Info( "[Analytics] Intro finished" );
    }
}
