using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IStorageService : IService
    {
        Storage Main { get; }

        Storage GetStorage();
        bool WasDiscovered( string name );
        int GetAmount( string goodName );
        void Store( Good good, StorageOperationType type );
        void Store( Good good, string ownerModel, int ownerId, StorageOperationType type );
        void Remove( Good good, StorageOperationType type );
        void Remove( Good good, string ownerModel, int ownerId, StorageOperationType type );
        void Lock( Good good, int lockOwnerId, StorageOperationType type );
        void Release( int lockOwnerId, StorageOperationType type );
        Good Take( int owner );
    }
}
