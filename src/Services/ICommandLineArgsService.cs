/*
 * Service interface that declares no members beyond IService.
 */
namespace Rendania.Services
{
    public interface ICommandLineArgsService : IService
    {
    }
}
