using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IBuildingsFinderService : IService
    {
        Building FindNearestStorage( Vector3 position );
        Building FindNearestHydrant( Vector3 position );
        Building FindBuildingForConstruction();
        House FindBestFreeHouse( RaceModel race );
    }

    // Finds the building a villager should go to
    public class BuildingsFinderService : GameService, IBuildingsFinderService
    {
        protected override IService[] GetDependencies() => new IService[] { BuildingsService };

        public Building FindNearestStorage( Vector3 position ) => BuildingsService.Storages.Values.OrderBy( s => Vector3.Distance( s.Entrance, position ) ).FirstOrDefault();

        /// <summary>
        /// The fuel for the blight fighters is kept in the storages.
        /// </summary>
        public Building FindNearestHydrant( Vector3 position ) => FindNearestStorage( position );

        /// <summary>
        /// The oldest site that can be built now or that the storage has a good for; null when none.
        /// </summary>
        public Building FindBuildingForConstruction() =>
            BuildingsService.Constructions.Values.OrderBy( b => b.Id ).FirstOrDefault( b => b.AllGoodsDelivered() || CanDeliverAnyTo( b ) );

        bool CanDeliverAnyTo( Building building ) =>
            ConstructionService.GetConstructionCostFor( building.BuildingModel ).Any( good =>
                building.BuildingState.deliveredGoods.CanReserveAny( good.name ) && StorageService.GetStorage().IsAvailable( good.name, 1 ) );

        /// <summary>
        /// The free house of the highest level that the race may live in; null when there is none.
        /// </summary>
        public House FindBestFreeHouse( RaceModel race ) =>
            BuildingsService.Houses.Values
                .Where( h => h.GetPlacesLeft() > 0 && ( h.model.housingRaces.Length == 0 || h.model.housingRaces.Contains( race ) ) )
                .OrderByDescending( h => h.model.level )
                .FirstOrDefault();
    }
}
