using System.Linq;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IFitnessService : IService
    {
        bool Fits( EffectModel effect );
    }

    // Whether an effect makes sense in this game: none of its usability tags is locked
    public class FitnessService : GameService, IFitnessService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService };

        public bool Fits( EffectModel effect ) => !effect.usabilityTags.Any( t => StateService.Effects.lockedEffectsTags.Contains( t.Name ) );
    }
}
