// Plain stand-in for the achievements service
namespace Rendania.Services
{
    public interface IAchivsService : IService
    {
    }

    public class AchivsService : MetaService, IAchivsService
    {
    }
}
