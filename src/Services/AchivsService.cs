// Plain stand-in for the achievements service; the store's achievements answer through the platform service
namespace Rendania.Services
{
    public interface IAchivsService : IService
    {
    }

    public class AchivsService : MetaService, IAchivsService
    {
    }
}
