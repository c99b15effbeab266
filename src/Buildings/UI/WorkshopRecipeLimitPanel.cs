using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// How much of its product a recipe makes before it waits, against the limit that the storage has
    /// </summary>
    public class WorkshopRecipeLimitPanel : GameMB
    {
        [SerializeField] TMP_Text limitText;

        public void SetUp(ProductionBuilding building, RecipeState state) => GlobalLimitChanged(0);

        public void GlobalLimitChanged(int globalLimit) => limitText.text = globalLimit > 0 ? globalLimit.ToString() : "";

        void EditorSetUp() => this.EnsureComponent(limitText, out limitText, "Limit");
    }
}
