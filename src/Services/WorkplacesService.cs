using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters.Villagers;

namespace Rendania.Services
{
    public interface IWorkplacesService : IService
    {
        void AddPerk( BuildingModel building, VillagerPerkModel perk );
        void RemovePerk( BuildingModel building, VillagerPerkModel perk );
    }

    // The perks that the villagers working in a kind of building get
    public class WorkplacesService : GameService, IWorkplacesService
    {
        Dictionary<string, List<string>> Perks => StateService.Effects.workplacesPerks;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        public void AddPerk( BuildingModel building, VillagerPerkModel perk ) => Perks.AddSafe( building.Name, perk.Name );

        public void RemovePerk( BuildingModel building, VillagerPerkModel perk ) => Perks.GetSafe( building.Name )?.Remove( perk.Name );
    }
}
