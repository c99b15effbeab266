using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    // The villagers working in a building, one slot a workplace
    public class BuildingWorkersPanel : GameMB
    {
        [SerializeField] List<TMP_Text> slots;

        ProductionBuilding building;

        public void SetUp( ProductionBuilding building ) => this.building = building;

        public bool Initilized() => building != null;

        public void Show()
        {
            var i = 0;
            foreach ( var worker in building.Workers )
                GetOrCreate( slots, i++ ).text = worker == 0 ? "" : VillagersService.GetVillager( worker ).GetDisplayName();
            HideRest( slots, i );
            SetActive( true );
        }

        public void Hide() => SetActive( false );

        void EditorSetUp() => EnsureArray( slots, out slots );
    }
}
