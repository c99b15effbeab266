/*
 * Reports whether ironman mode is on, read from the meta state's ironman record.
 */
namespace Rendania.Services
{
    public interface IIronmanService : IService
    {
        bool IsIronmanMode { get; }
    }

    public class IronmanService : MetaService, IIronmanService
    {
        public bool IsIronmanMode => MetaStateService.Ironman.isActive;
    }
}
