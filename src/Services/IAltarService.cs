/*
 * Service interface that adds no members to IService.
 */
namespace Rendania.Services
{
    public interface IAltarService : IService
    {
    }
}
