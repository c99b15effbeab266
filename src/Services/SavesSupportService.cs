/*
 * A service with no members of its own, only its place among the meta services.
 */
namespace Rendania.Services
{
    public interface ISavesSupportService : IService
    {
    }

    public class SavesSupportService : MetaService, ISavesSupportService
    {
    }
}
