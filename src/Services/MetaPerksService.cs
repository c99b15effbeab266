namespace Rendania.Services
{
    public interface IMetaPerksService : IService
    {
    }

    public class MetaPerksService : MetaService, IMetaPerksService
    {
    }
}
