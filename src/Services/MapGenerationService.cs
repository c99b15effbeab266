using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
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
        protected override IService[] GetDependencies() => new IService[] { StateService, BuildingsService };

        protected override UniTask OnLoading()
        {
            if ( WasNotLoaded )
                CreateMainStorage();

            foreach ( var state in StateService.Buildings.storages )
            {
                var storage = Spawn<Storage>( state.model );
                storage.SetUp( state );
                BuildingsService.Register( storage );
            }

            return base.OnLoading();
        }

        void CreateMainStorage() => StateService.Buildings.storages.Add( new StorageState
        {
            id = StateService.GetUniqueId(),
            model = Settings.Buildings.OfType<StorageModel>().First().Name
        } );

        T Spawn<T>( string name ) where T : Building
        {
            var building = new GameObject( name ).AddComponent<T>();
            building.transform.SetParent( GameMB.GameController.transform );
            return building;
        }
    }
}
