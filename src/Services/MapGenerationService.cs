using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.Orders;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services
{
    public interface IMapGenerationService : IService
    {
    }

    // Lays out the game's map: a new game gets its main storage, then every building of the state
    // is put in the scene
    public class MapGenerationService : GameService, IMapGenerationService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService, BuildingsService, BiomeService };

        protected override UniTask OnLoading()
        {
            if ( WasNotLoaded )
                CreateMainStorage();
            if ( WasNotLoaded && GameSealService.IsSealedBiome() )
                CreateSeal( Settings.Buildings.OfType<SealModel>().First() );

            foreach ( var state in StateService.Buildings.storages )
            {
                var storage = Spawn<Storage>( state.model );
                storage.SetUp( state );
                BuildingsService.Register( storage );
            }

            foreach ( var state in StateService.Buildings.seals )
            {
                var seal = Spawn<Seal>( state.model );
                seal.SetUp( state );
                BuildingsService.Register( seal );
            }

            return base.OnLoading();
        }

        void CreateMainStorage() => StateService.Buildings.storages.Add( new StorageState
        {
            id = StateService.GetUniqueId(),
            model = Settings.Buildings.OfType<StorageModel>().First().Name
        } );

        /// <summary>
        /// Each kit of the seal offers its orders.
        /// </summary>
        void CreateSeal( SealModel model ) => StateService.Buildings.seals.Add( new SealState
        {
            id = StateService.GetUniqueId(),
            model = model.Name,
            kits = model.kits.Select( kit => new SealKitState
            {
                orders = kit.orders.Select( order => new OrderState { id = StateService.GetUniqueId(), model = order.Name } ).ToArray()
            } ).ToList()
        } );

        T Spawn<T>( string name ) where T : Building
        {
            var building = new GameObject( name ).AddComponent<T>();
            building.transform.SetParent( GameMB.GameController.transform );
            return building;
        }
    }
}
