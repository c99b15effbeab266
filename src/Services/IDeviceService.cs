/*
 * Contract with one query, IsNarrowScreen, returning a yes-or-no answer.
 */
namespace Rendania.Services
{
    public interface IDeviceService : IService
    {
        bool IsNarrowScreen();
    }
}
