using Rendania.Model;

namespace Rendania.Services
{
    public interface IStorageOperationsService : IService
    {
        string GetDisplayName( StorageOperation operation );
        string GetDescription( StorageOperation operation );
        bool HasPreview( StorageOperation operation );
        bool ExecutePreview( StorageOperation operation );
    }
}
