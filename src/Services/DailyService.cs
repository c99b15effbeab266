// Plain stand-in for the daily challenges server
namespace Rendania.Services
{
    public interface IDailyService : IService
    {
    }

    public class DailyService : MetaService, IDailyService
    {
    }
}
