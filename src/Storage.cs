using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania
{
    // A warehouse of the main storage. All warehouses share the main storage's goods, which the first
    // of them keeps.
    public class Storage : ProductionBuilding, IStorage
    {
        public StorageModel model;
        public StorageState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
        public override ProductionBuildingState ProductionState => state;

        public Building Owner => this;
        public LockedGoodsCollection Goods => StorageService.Main.state.goods;

        public override void SetUp( BuildingModel model, BuildingState state )
        {
            this.model = (StorageModel)model;
            this.state = (StorageState)state;
            base.SetUp( model, state );
        }

        /// <summary>
        /// Its haulers serve the buildings within the logistic distance.
        /// </summary>
        public bool InDistance( Building building ) => StorageService.InDistance( this, building );

        public int GetAmount( string goodName ) => Goods.GetAmount( goodName );

        /// <summary>
        /// What is left above the main storage limit that the player set for the good.
        /// </summary>
        public int GetAmountWithLimit( string goodName ) => GetAmount( goodName ) - StoragePrefsService.GetActiveLimit( goodName );

        public bool IsAvailable( Good good ) => GetAmount( good.name ) >= good.amount;

        public bool IsAvailable( string goodName, int amount ) => GetAmount( goodName ) >= amount;

        public bool HasLockedGoodFor( int lockOwnerId ) => Goods.locked.ContainsKey( lockOwnerId );

        public bool IsSame( IStorage storage ) => storage is Storage;

        public void Store( Good good ) => Goods.Add( good );

        public void Remove( Good good ) => Goods.Remove( good );

        public void Lock( int lockOwnerId, Good good ) => Goods.Lock( lockOwnerId, good );

        public Good PeekLock( int lockOwnerId ) => Goods.PeekLockedGood( lockOwnerId );

        public void SafeRelease( int lockOwnerId ) => Goods.SafeRelease( lockOwnerId );

        public Good Take( int lockOwnerId ) => Goods.Take( lockOwnerId );
    }
}
