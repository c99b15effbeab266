/*
 * Contract exposing a readiness flag and a handheld-device check.
 */
namespace Rendania.Services
{
    public interface IPlatformService : IService
    {
        bool IsReady { get; }

        bool IsHandheldDevice();
    }
}
