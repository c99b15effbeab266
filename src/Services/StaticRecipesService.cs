/*
 * For one good given by name, finds which buildings produce it, which institutions consume it and
 * which races need it. It scans the settings' buildings and races anew on every call; nothing is
 * cached, and every match is by name.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IStaticRecipesService : IService
    {
        IList<BuildingModel> GetSourcesFor( string good );
        IList<BuildingModel> GetInstitutionsSinksFor( string good );
        IList<RaceModel> GetRacesWithNeedFor( string good );
    }

    // Who makes, uses and needs each good, read from the settings' recipes
    public class StaticRecipesService : MetaService, IStaticRecipesService
    {
        /// <summary>
        /// Only workshops count as sources; ToList&lt;BuildingModel&gt; widens the element type to
        /// the one the interface returns.
        /// </summary>
        public IList<BuildingModel> GetSourcesFor( string good ) => Settings.Buildings
            .OfType<WorkshopModel>()
            .Where( w => w.recipes.Any( r => r.producedGood.Name == good ) )
            .ToList<BuildingModel>();

        public IList<BuildingModel> GetInstitutionsSinksFor( string good ) => Settings.Buildings
            .OfType<InstitutionModel>()
            .Where( i => i.recipes.Any( r => r.requiredGoods.goods.Any( g => g.Name == good ) ) )
            .ToList<BuildingModel>();

        /// <summary>
        /// Needs without a reference good are skipped by the null test before the name is read.
        /// </summary>
        public IList<RaceModel> GetRacesWithNeedFor( string good ) => Settings.Races
            .Where( r => r.needs.Any( n => n.referenceGood != null && n.referenceGood.Name == good ) )
            .ToList();
    }
}
