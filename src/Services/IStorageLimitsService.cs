/*
 * Service interface that extends IService without adding members.
 */
namespace Rendania.Services
{
    public interface IStorageLimitsService : IService
    {
    }
}
