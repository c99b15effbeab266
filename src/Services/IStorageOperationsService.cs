/*
 * Service interface left empty on top of IService.
 */
namespace Rendania.Services
{
    public interface IStorageOperationsService : IService
    {
    }
}
