/*
 * Service interface declared with no members of its own.
 */
namespace Rendania.Services
{
    public interface IImageService : IService
    {
    }
}
