using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania
{
    // A warehouse of the main storage. All warehouses share the main storage's goods, which the first
    // of them keeps.
    public class Storage : Building, IStorage
    {
        public StorageModel model;
        public StorageState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;

        public Building Owner => this;
        public GoodsCollection Goods => state.goods;

        public void SetUp( StorageState state )
        {
            this.state = state;
            model = (StorageModel)Settings.GetBuilding( state.model );
            transform.position = state.position;
        }

        public int GetAmount( string goodName ) => state.goods.GetAmount( goodName );

        /// <summary>
        /// What is left above the main storage limit that the player set for the good.
        /// </summary>
        public int GetAmountWithLimit( string goodName ) => GetAmount( goodName ) - StoragePrefsService.GetActiveLimit( goodName );

        public bool IsAvailable( Good good ) => GetAmount( good.name ) >= good.amount;

        public bool IsSame( IStorage storage ) => storage is Storage;

        public void Store( Good good ) => state.goods.Add( good );

        public void Remove( Good good ) => state.goods.Remove( good );

        public void Lock( int lockOwnerId, Good good ) => state.goods.Lock( lockOwnerId, good );

        public Good PeekLock( int lockOwnerId ) => state.goods.PeekLockedGood( lockOwnerId );

        public void SafeRelease( int lockOwnerId ) => state.goods.SafeRelease( lockOwnerId );

        public Good Take( int lockOwnerId ) => state.goods.Take( lockOwnerId );
    }
}
