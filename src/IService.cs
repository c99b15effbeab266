/*
 * A service that names its dependencies, loads asynchronously and can be destroyed.
 */
using Cysharp.Threading.Tasks;

namespace Rendania
{
    public interface IService
    {
        bool Loaded { get; }

        IService[] GetDependencies();
        UniTask Load();
        void OnDestroy();
    }
}
