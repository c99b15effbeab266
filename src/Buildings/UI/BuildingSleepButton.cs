using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    // Puts a finished building to sleep, or wakes it
    public class BuildingSleepButton : GameMB
    {
        [SerializeField] Button button;

        Building building;

        void Start() => button.AddCallback( () => building.SwitchSleep( !building.BuildingState.isSleeping ) );

        public void SetUp( Building building )
        {
            this.building = building;
            SetActive( building.BuildingState.finished );
        }

        void EditorSetUp() => EnsureComponent( button, out button );
    }
}
