/*
 * Keeps, in the saved effects state, the names of perks given to each building model by name.
 * Changes apply at once to the villagers now working in production buildings of that model.
 * Lookups turn the stored names back into perk models through the settings.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;

namespace Rendania.Services
{
    public interface IWorkplacesService : IService
    {
        void AddPerk( BuildingModel building, VillagerPerkModel perk );
        void RemovePerk( BuildingModel building, VillagerPerkModel perk );
        List<VillagerPerkModel> GetPerksFor( BuildingModel building );
    }

    // The perks that the villagers working in a kind of building get, while they work there
    public class WorkplacesService : GameService, IWorkplacesService
    {
        Dictionary<string, List<string>> Perks => StateService.Effects.workplacesPerks;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        public void AddPerk( BuildingModel building, VillagerPerkModel perk )
        {
            Perks.AddSafe( building.Name, perk.Name );
            // Only the current workers get the perk here; GetWorkers skips worker ids of 0 and
            // looks up the rest as villagers.
            GetWorkers( building ).ForEach( v => v.ApplyOtherPerk( perk ) );
        }

        public void RemovePerk( BuildingModel building, VillagerPerkModel perk )
        {
            // The ?. covers a building with no entry, and List.Remove drops only the first
            // matching name.
            Perks.GetSafe( building.Name )?.Remove( perk.Name );
            GetWorkers( building ).ForEach( v => v.RemoveOtherPerk( perk ) );
        }

        public List<VillagerPerkModel> GetPerksFor( BuildingModel building ) =>
            ( Perks.GetSafe( building.Name ) ?? new List<string>() ).Select( Settings.GetVillagerPerk ).ToList();

        List<Villager> GetWorkers( BuildingModel building ) => BuildingsService.ProductionBuildings
            .Where( b => b.BuildingModel == building )
            .SelectMany( b => b.Workers.Where( w => w != 0 ) )
            .Select( VillagersService.GetVillager )
            .ToList();
    }
}
