using System.Linq;
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IFitnessService : IService
    {
        bool Fits( EffectModel effect );
        bool Fits( BuildingModel building );
        void AddLockedEffectsTag( ModelTag tag );
        void RemoveLockedEffectsTag( ModelTag tag );
        bool NoGrassOnMap();
    }

    // Whether an effect makes sense in this game: none of its usability tags is locked
    public class FitnessService : GameService, IFitnessService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService };

        public bool Fits( EffectModel effect ) => !effect.usabilityTags.Any( t => StateService.Effects.lockedEffectsTags.Contains( t.Name ) );

        /// <summary>
        /// An effect on a building fits where the building can be had in this game.
        /// </summary>
        public bool Fits( BuildingModel building ) => MetaConditionsService.IsUnlocked( building );

        public void AddLockedEffectsTag( ModelTag tag ) => StateService.Effects.lockedEffectsTags.Add( tag.Name );

        public void RemoveLockedEffectsTag( ModelTag tag ) => StateService.Effects.lockedEffectsTags.Remove( tag.Name );

        public bool NoGrassOnMap() => MapService.Fields.objects.All( f => f.Type != FieldType.Grass );
    }
}
