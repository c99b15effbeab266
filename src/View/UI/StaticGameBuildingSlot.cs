/*
 * Wraps a StaticBuildingSlot for a building in the running game. SetUp passes the building's model
 * to the inner slot. A click on the multi-button focuses game input on the stored building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.View.UI
{
    public class StaticGameBuildingSlot : GameMB, ISlot
    {
        [SerializeField]
        StaticBuildingSlot slot;

        [SerializeField]
        MultiButton multiButton;

        Building building;

        void Start()
        {
            multiButton.AddListener(OnClick);
        }

        public void SetUp(Building building)
        {
            this.building = building;
            slot.SetUp(building.BuildingModel);
        }

        void OnClick() => GameInputService.Focus(building, true);

        void EditorSetUp()
        {
            this.EnsureComponent(slot, out slot);
            this.EnsureComponent(multiButton, out multiButton, "Image");
        }
    }
}
