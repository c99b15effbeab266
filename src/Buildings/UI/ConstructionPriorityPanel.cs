using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    // Where a construction site stands in the order in which the builders serve the sites
    public class ConstructionPriorityPanel : GameMB
    {
        [SerializeField] TMP_Text orderText;

        public void SetUp( Building building ) =>
            orderText.text = ( BuildingsService.Constructions.Keys.Count( id => id < building.Id ) + 1 ).ToString();

        void EditorSetUp() => EnsureComponent( orderText, out orderText, "Order" );
    }
}
