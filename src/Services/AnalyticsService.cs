namespace Rendania.Services
{
    public interface IAnalyticsService : IService
    {
    }

    public class AnalyticsService : MetaService, IAnalyticsService
    {
    }
}
