/*
 * Fills the construction part of a building preview: the build time, one slot per required good,
 * and a resizer sized to the goods count. The whole block is hidden when the building needs no
 * goods and no construction.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class BuildingConstructionPreview : MB
    {
        [SerializeField]
        TMP_Text timeText;

        [SerializeField]
        Rendania.View.SimpleVerticalResizer resizer;

        [SerializeField]
        List<GoodSlot> goods;

        BuildingModel building;


        public void SetUp(BuildingModel building)
        {
            this.building = building;
            SetUpTime();
            SetUpGoods(goods, building.requiredGoods);
            SetUpSize();
            // Both conditions are false only for a building with an empty requiredGoods and no
            // construction, and then the block is hidden.
            SetActive(ShouldBeActive());
        }

        void SetUpTime() => timeText.text = GetConstuctionTime();

        /// <summary>
        /// The height follows the number of required goods, e.g. 3 goods gives Resize(3).
        /// </summary>
        void SetUpSize() => resizer.Resize(building.requiredGoods.Length);

        string GetConstuctionTime()
        {
            if (!building.RequiresConstruction)
                return "-";

            // constructionPerSec is progress per second, so its reciprocal is the total time in
            // seconds. For example, 0.05 gives 1 / 0.05 = 20, shown as a 20 second timer.
            return MB.RichTextService.GetMinSecTimer(Mathf.RoundToInt(1 / building.constructionPerSec));
        }

        bool ShouldBeActive() => building.requiredGoods.Length > 0 || building.RequiresConstruction;

        void EditorSetUp()
        {
            this.EnsureComponent(timeText, out timeText, "Time");
            this.EnsureComponent(resizer, out resizer);
            EnsureArray(goods, out goods);
        }
    }
}
