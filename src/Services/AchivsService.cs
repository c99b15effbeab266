namespace Rendania.Services
{
    public interface IAchivsService : IService
    {
    }

    public class AchivsService : MetaService, IAchivsService
    {
    }
}
