using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// The villagers working in a building, one slot a workplace: a free slot's click gives the workplace the best
    /// free villager of the race picked on the HUD, a taken slot's click sends its worker back to the default work
    /// </summary>
    public class BuildingWorkersPanel : GameMB
    {
        [SerializeField] List<BuildingWorkerSlot> slots;

        ProductionBuilding building;

        public void SetUp(ProductionBuilding building) => this.building = building;

        public bool Initilized() => building != null;

        public void Show()
        {
            var workers = building.Workers.ToArray();
            for (var i = 0; i < workers.Length; i++)
            {
                var workplace = i;
                this.GetOrCreate(slots, i).SetUp(workers[i] == 0 ? "" : VillagersService.GetVillager(workers[i]).GetDisplayName(), () => OnSlotClicked(workplace));
            }
            this.HideRest(slots, workers.Length);
            SetActive(true);
        }

        public void Hide() => SetActive(false);

        void OnSlotClicked(int workplace)
        {
            var race = GameBlackboardService.PickedRace.Value;
            if (building.IsWorkplaceReserved(workplace))
                VillagersService.ReleaseFromProfession(VillagersService.GetVillager(building.ProductionState.workers[workplace]));
            else if (race != null && VillagersService.GetDefaultProfessionAmount(race.Name) > 0)
                VillagersService.SetProfession(VillagersService.GetDefaultProfessionVillager(race.Name, building), building.BuildingModel.Profession.Name, building, workplace);
        }

        void EditorSetUp() => this.EnsureArray(slots, out slots);
    }
}
