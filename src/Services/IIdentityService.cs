/*
 * Service interface adding no members to the IService base.
 */
namespace Rendania.Services
{
    public interface IIdentityService : IService
    {
    }
}
