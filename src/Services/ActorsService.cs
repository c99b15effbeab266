using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.Services
{
    public interface IActorsService : IService
    {
    }

    // Brings the villagers of a saved game back into the scene, each made from its race's prefab
    public class ActorsService : GameService, IActorsService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService, VillagersService, MapGenerationService };

        protected override UniTask OnLoading()
        {
            foreach ( var state in StateService.Actors.villagers.ToList() )
                Object.Instantiate( Settings.GetRace( state.race ).GetPrefabFor( state.isMale ) ).Restore( state );

            return base.OnLoading();
        }
    }
}
