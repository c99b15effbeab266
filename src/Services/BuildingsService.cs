/*
 * Keeps every building by id. Finished buildings go in Buildings and also in the one dictionary of
 * their kind, if their kind has one. Unfinished sites go in Constructions. A building is
 * registered while it is still a site and again once it is finished; the second call moves it out
 * of Constructions and into place by kind. Unregister drops an id from all of the dictionaries.
 * The lookups by id throw for an id that is not present, and the typed getters throw for a
 * building of another class.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IBuildingsService : IService
    {
        Dictionary<int, Building> Buildings { get; }
        Dictionary<int, Building> Constructions { get; }
        Dictionary<int, Storage> Storages { get; }
        Dictionary<int, Seal> Seals { get; }
        Dictionary<int, Relic> Relics { get; }
        Dictionary<int, Hearth> Hearths { get; }
        Dictionary<int, House> Houses { get; }
        Dictionary<int, Workshop> Workshops { get; }
        Dictionary<int, Camp> Camps { get; }
        Dictionary<int, TradingPost> TradingPosts { get; }
        IEnumerable<ProductionBuilding> ProductionBuildings { get; }
        IEnumerable<BuildingBlight> BuildingsBlights { get; }

        bool HasAny( BuildingModel model );
        int GetBuildingAmount( BuildingModel model, bool includeUnfinished );
        bool HasBuilding( int id );
        Building GetBuilding( int id );
        Building GetConstruction( int id );
        Building GetBuildingOrConstruction( int id );
        IEnumerable<Building> GetBuildings( string modelName );
        Storage GetStorage( int id );
        Workshop GetWorkshop( int id );
        Institution GetInstitution( int id );
        Collector GetCollector( int id );
        Extractor GetExtractor( int id );
        Mine GetMine( int id );
        RainCatcher GetRainCatcher( int id );
        BlightPost GetBlightPost( int id );
        Relic GetRelic( int id );
        House GetHouse( int id );
        void Register( Building building );
        void Unregister( Building building );
    }

    // The buildings standing in the game by id and by kind, and the construction sites not finished yet
    public class BuildingsService : GameService, IBuildingsService
    {
        public Dictionary<int, Building> Buildings { get; } = new Dictionary<int, Building>();
        public Dictionary<int, Building> Constructions { get; } = new Dictionary<int, Building>();
        public Dictionary<int, Storage> Storages { get; } = new Dictionary<int, Storage>();
        public Dictionary<int, Seal> Seals { get; } = new Dictionary<int, Seal>();
        public Dictionary<int, Relic> Relics { get; } = new Dictionary<int, Relic>();
        public Dictionary<int, Hearth> Hearths { get; } = new Dictionary<int, Hearth>();
        public Dictionary<int, House> Houses { get; } = new Dictionary<int, House>();
        public Dictionary<int, Workshop> Workshops { get; } = new Dictionary<int, Workshop>();
        public Dictionary<int, Camp> Camps { get; } = new Dictionary<int, Camp>();
        public Dictionary<int, TradingPost> TradingPosts { get; } = new Dictionary<int, TradingPost>();
        /// <summary>
        /// Computed again on each enumeration from Buildings, so it never holds sites and always
        /// reflects the latest registrations.
        /// </summary>
        public IEnumerable<ProductionBuilding> ProductionBuildings => Buildings.Values.OfType<ProductionBuilding>();
        /// <summary>
        /// Gives one blight per finished building, made afresh on each enumeration; sites are not
        /// included.
        /// </summary>
        public IEnumerable<BuildingBlight> BuildingsBlights => Buildings.Values.Select( b => b.GetBuildingBlight() );

        public bool HasAny( BuildingModel model ) => Buildings.Values.Any( b => b.BuildingModel == model );

        /// <summary>
        /// Example: two finished buildings and one site of the model give 2, or 3 with
        /// includeUnfinished.
        /// </summary>
        public int GetBuildingAmount( BuildingModel model, bool includeUnfinished ) =>
            Buildings.Values.Count( b => b.BuildingModel == model ) + ( includeUnfinished ? Constructions.Values.Count( b => b.BuildingModel == model ) : 0 );

        public bool HasBuilding( int id ) => Buildings.ContainsKey( id );

        /// <summary>
        /// Throws KeyNotFoundException for an id not here, including the id of an unfinished site;
        /// HasBuilding can check first.
        /// </summary>
        public Building GetBuilding( int id ) => Buildings[id];

        public Building GetConstruction( int id ) => Constructions[id];

        /// <summary>
        /// Finished buildings are looked up first. An id found in neither dictionary throws from
        /// the Constructions lookup.
        /// </summary>
        public Building GetBuildingOrConstruction( int id ) => Buildings.TryGetValue( id, out var building ) ? building : Constructions[id];

        public IEnumerable<Building> GetBuildings( string modelName ) => Buildings.Values.Where( b => b.ModelName == modelName );

        public Storage GetStorage( int id ) => Storages[id];

        public Workshop GetWorkshop( int id ) => Workshops[id];

        /// <summary>
        /// The cast throws InvalidCastException if the building with this id is of another class.
        /// The same holds for the cast getters below.
        /// </summary>
        public Institution GetInstitution( int id ) => (Institution)Buildings[id];

        public Collector GetCollector( int id ) => (Collector)Buildings[id];

        public Extractor GetExtractor( int id ) => (Extractor)Buildings[id];

        public Mine GetMine( int id ) => (Mine)Buildings[id];

        public RainCatcher GetRainCatcher( int id ) => (RainCatcher)Buildings[id];

        public BlightPost GetBlightPost( int id ) => (BlightPost)Buildings[id];

        public Relic GetRelic( int id ) => Relics[id];

        public House GetHouse( int id ) => Houses[id];

        /// <summary>
        /// A construction site until it is finished; registered again then, it takes its place by kind.
        /// </summary>
        public void Register( Building building )
        {
            // Removing the id first takes a finished building out of Constructions. A missing id
            // is no error.
            Constructions.Remove( building.Id );
            if ( !building.BuildingState.finished )
            {
                // The id was just removed, so registering an unfinished site a second time
                // replaces it instead of throwing.
                Constructions.Add( building.Id, building );
                return;
            }

            // Add throws ArgumentException if the id is already among the finished buildings, so
            // each finished building may be registered once.
            Buildings.Add( building.Id, building );
            // Kinds with no case here are kept in Buildings only; the cast getters and
            // ProductionBuildings reach them there.
            switch ( building )
            {
                case Storage storage: Storages.Add( building.Id, storage ); break;
                case Relic relic: Relics.Add( building.Id, relic ); break;
                case Hearth hearth: Hearths.Add( building.Id, hearth ); break;
                case House house: Houses.Add( building.Id, house ); break;
                case Workshop workshop: Workshops.Add( building.Id, workshop ); break;
                case Camp camp: Camps.Add( building.Id, camp ); break;
                case Seal seal: Seals.Add( building.Id, seal ); break;
                case TradingPost post: TradingPosts.Add( building.Id, post ); break;
            }
        }

        public void Unregister( Building building )
        {
            // Removes the id from every dictionary, whether or not it is there. This works for a
            // site as well as for a finished building of any kind.
            Constructions.Remove( building.Id );
            Buildings.Remove( building.Id );
            Storages.Remove( building.Id );
            Relics.Remove( building.Id );
            Hearths.Remove( building.Id );
            Houses.Remove( building.Id );
            Workshops.Remove( building.Id );
            Camps.Remove( building.Id );
            Seals.Remove( building.Id );
            TradingPosts.Remove( building.Id );
        }
    }
}
