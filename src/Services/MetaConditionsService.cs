namespace Rendania.Services
{
    public interface IMetaConditionsService : IService
    {
    }

    public class MetaConditionsService : MetaService, IMetaConditionsService
    {
    }
}
