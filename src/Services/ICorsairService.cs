/*
 * Service interface with an empty body extending IService.
 */
namespace Rendania.Services
{
    public interface ICorsairService : IService
    {
    }
}
