/*
 * A button that switches a building's sleep. SetUp remembers the building and shows the button
 * only if the building is finished. Each click sets sleep to the opposite of the saved sleep flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// Puts a finished building to sleep, or wakes it
    /// </summary>
    public class BuildingSleepButton : GameMB
    {
        [SerializeField] Button button;

        Building building;

        /// <summary>
        /// The flag is read at click time, so a later change of sleep is respected.
        /// </summary>
        void Start() => button.AddCallback(() => building.SwitchSleep(!building.BuildingState.isSleeping));

        public void SetUp(Building building)
        {
            this.building = building;
            SetActive(building.BuildingState.finished);
        }

        void EditorSetUp() => this.EnsureComponent(button, out button);
    }
}
