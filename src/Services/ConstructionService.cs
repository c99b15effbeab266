using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IConstructionService : IService
    {
        IEnumerable<Good> GetConstructionCostFor( BuildingModel model );
        bool IsGridEmpty( int x, int y );
    }

    // What a building costs to build, and where building may go
    public class ConstructionService : GameService, IConstructionService
    {
        protected override IService[] GetDependencies() => new IService[] { EffectsService, MapService };

        /// <summary>
        /// The goods of the model as the construction cost effects change them, at least one of each.
        /// </summary>
        public IEnumerable<Good> GetConstructionCostFor( BuildingModel model ) =>
            model.requiredGoods.Select( g => new Good( g.Name, Mathf.Max( 1, ( g.amount * EffectsService.GetConstructionCostRate() ).RoundToIntMath() ) ) );

        public bool IsGridEmpty( int x, int y ) => MapService.IsFieldEmpty( new Vector2Int( x, y ) );
    }
}
