// Plain stand-in for the store platform's service
namespace Rendania.Services
{
    public class SteamService : Service, IPlatformService
    {
        public bool IsReady => Loaded;

        public bool IsHandheldDevice() => false;
    }
}
