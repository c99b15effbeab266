using System.Linq;
using Cysharp.Threading.Tasks;
using Pathfinding;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IActorsService : IService
    {
    }

    // Makes the villager of each race and sex to be cloned from, and brings the villagers of a saved
    // game back into the scene
    public class ActorsService : GameService, IActorsService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService, VillagersService, MapGenerationService };

        protected override UniTask OnLoading()
        {
            var prefabs = new GameObject( "Prefabs" );
            prefabs.SetActive( false );
            prefabs.transform.SetParent( GameMB.GameController.transform );
            foreach ( var race in Settings.Races )
            {
                if ( race.malePrefab == null )
                    race.malePrefab = CreatePrefab( race, prefabs.transform );
                if ( race.femalePrefab == null )
                    race.femalePrefab = CreatePrefab( race, prefabs.transform );
            }

            foreach ( var state in StateService.Actors.villagers.ToList() )
            {
                var villager = Object.Instantiate( Settings.GetRace( state.race ).GetPrefabFor( state.isMale ) );
                villager.Restore( state );
            }

            return base.OnLoading();
        }

        static Villager CreatePrefab( RaceModel race, Transform parent )
        {
            var villager = new GameObject( race.Name ).AddComponent<Villager>();
            villager.transform.SetParent( parent );
            villager.navAgent = villager.gameObject.AddComponent<AILerp>();
            villager.view = new GameObject( "View" ).AddComponent<VillagerView>();
            villager.view.transform.SetParent( villager.transform );
            villager.view.gameObject.AddComponent<Animator>();
            villager.cargoContainer = new GameObject( "Cargo" );
            villager.cargoContainer.transform.SetParent( villager.transform );
            return villager;
        }
    }
}
