using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// Where a construction site stands in the order in which the builders serve the sites
    /// </summary>
    public class ConstructionPriorityPanel : GameMB
    {
        [SerializeField] TMP_Text orderText;

        public void SetUp(Building building) =>
            orderText.text = (BuildingsService.Constructions.Keys.Count(id => id < building.Id) + 1).ToString();

        void EditorSetUp() => this.EnsureComponent(orderText, out orderText, "Order");
    }
}
