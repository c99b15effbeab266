namespace Rendania.Services
{
    public interface IMetaEconomyService : IService
    {
    }

    public class MetaEconomyService : MetaService, IMetaEconomyService
    {
    }
}
