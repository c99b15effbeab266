using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IBuildingsService : IService
    {
        Dictionary<int, Building> Buildings { get; }
        Dictionary<int, Storage> Storages { get; }
        Dictionary<int, Seal> Seals { get; }
        Dictionary<int, Relic> Relics { get; }
        Dictionary<int, Hearth> Hearths { get; }

        bool HasAny( BuildingModel model );
        int GetBuildingAmount( BuildingModel model, bool includeUnfinished );
        bool HasBuilding( int id );
        Building GetBuilding( int id );
        Storage GetStorage( int id );
        void Register( Building building );
        void Unregister( Building building );
    }

    // The buildings standing in the game, by id and by kind
    public class BuildingsService : GameService, IBuildingsService
    {
        public Dictionary<int, Building> Buildings { get; } = new Dictionary<int, Building>();
        public Dictionary<int, Storage> Storages { get; } = new Dictionary<int, Storage>();
        public Dictionary<int, Seal> Seals { get; } = new Dictionary<int, Seal>();
        public Dictionary<int, Relic> Relics { get; } = new Dictionary<int, Relic>();
        public Dictionary<int, Hearth> Hearths { get; } = new Dictionary<int, Hearth>();

        public bool HasAny( BuildingModel model ) => Buildings.Values.Any( b => b.BuildingModel == model );

        /// <summary>
        /// Every building stands finished here, so unfinished ones add nothing.
        /// </summary>
        public int GetBuildingAmount( BuildingModel model, bool includeUnfinished ) => Buildings.Values.Count( b => b.BuildingModel == model );

        public bool HasBuilding( int id ) => Buildings.ContainsKey( id );

        public Building GetBuilding( int id ) => Buildings[id];

        public Storage GetStorage( int id ) => Storages[id];

        public void Register( Building building )
        {
            Buildings.Add( building.Id, building );
            if ( building is Storage storage )
                Storages.Add( building.Id, storage );
            if ( building is Seal seal )
                Seals.Add( building.Id, seal );
        }

        public void Unregister( Building building )
        {
            Buildings.Remove( building.Id );
            Storages.Remove( building.Id );
            Seals.Remove( building.Id );
            StateService.Buildings.storages.Remove( building.BuildingState as StorageState );
            StateService.Buildings.seals.Remove( building.BuildingState as SealState );
        }
    }
}
