/*
 * Contract for goods storage: a main storage, building storages looked up by id, and ingredient
 * storages. Operations come in two shapes. The main-storage calls are Store, Remove, Lock, Release
 * and Take. The second shape names a target IStorage: LockIn, ReturnTo, ReleaseTo and TakeFrom.
 * Most of them take the owner's model name and id plus a StorageOperationType, so each change
 * carries who made it and of what type.
 */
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
        int GetAmountWithLimit( string goodName );
        void Store( Good good, StorageOperationType type );
        void Store( Good good, string ownerModel, int ownerId, StorageOperationType type );
        void Remove( Good good, StorageOperationType type );
        void Remove( Good good, string ownerModel, int ownerId, StorageOperationType type );
        /// <summary>
        /// Lock and Release share a lockOwnerId, so the id given to Lock is the one to hand back to
        /// Release.
        /// </summary>
        void Lock( Good good, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type );
        void Release( int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type );
        Good Take( int owner );
        IStorage GetStorage( int id );
        System.Collections.Generic.Dictionary<int, BuildingIngredientsStorage> IngredientsStorages { get; }
        BuildingIngredientsStorage GetIngredientsStorage( int id );
        /// <summary>
        /// Register and Unregister are overloaded for building storages and for ingredient
        /// storages, and the ingredient storages are also exposed by id.
        /// </summary>
        void Register( BuildingStorage storage );
        void Unregister( BuildingStorage storage );
        void Register( BuildingIngredientsStorage storage );
        void Unregister( BuildingIngredientsStorage storage );
        IStorage GetLocalStorageWith( string goodName, UnityEngine.Vector2 pos, bool respectLimit );
        bool InDistance( IStorage storage, Building building );
        void LockIn( IStorage storage, Good good, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type );
        void ReturnTo( IStorage storage, Good good, string ownerModel, int ownerId );
        void ReleaseTo( IStorage storage, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type );
        Good TakeFrom( IStorage storage, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type );
    }
}
