using Rendania.Characters;

namespace Rendania.Services
{
    public interface IRoadsService : IService
    {
        float GetSpeedFor( Actor actor );
    }

    // How fast actors walk: the roads are planned, not built, so every actor walks off road
    public class RoadsService : GameService, IRoadsService
    {
        protected override IService[] GetDependencies() => new IService[] { EffectsService };

        public float GetSpeedFor( Actor actor ) => EffectsService.GetActorSpeed( actor, false, 1f );
    }
}
