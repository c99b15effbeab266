// Plain stand-in for the daily challenges server; no server is part of this program
namespace Rendania.Services
{
    public interface IDailyService : IService
    {
    }

    public class DailyService : MetaService, IDailyService
    {
    }
}
