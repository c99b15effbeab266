namespace Rendania.Services
{
    public interface IDailyService : IService
    {
    }

    public class DailyService : MetaService, IDailyService
    {
    }
}
