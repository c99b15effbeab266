/*
 * Base for building preview panels. A subclass stores its own model, then calls ShowPreview, which
 * fills the icon, the name, a description built from the move and size texts, the workplace count,
 * the specialization tags and the construction block. It then rebuilds the layouts, because all of
 * these texts change the sizes of elements. Subclasses supply only the workplace count.
 */
using Rendania.Model;
using Rendania.View.HUD;
using Rendania.WorldMap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public abstract class BuildingPreview : MB
    {
        [SerializeField]
        TMP_Text nameText;

        [SerializeField]
        TMP_Text descText;

        [SerializeField]
        TMP_Text specializationText;

        [SerializeField]
        TMP_Text workplacesCounter;

        [SerializeField]
        Image icon;

        [SerializeField]
        BuildingConstructionPreview constructionPreview;

        [SerializeField]
        LayoutGroup[] layoutGroups;


        /// <summary>
        /// Set by ShowPreview and read by every SetUp step and by subclasses' CountWorkplaces
        /// overrides.
        /// </summary>
        protected BuildingModel building;


        protected abstract int CountWorkplaces();

        protected void ShowPreview(BuildingModel building)
        {
            this.building = building;
            SetUpIcon();
            SetUpTexts();
            SetUpWorkplaces();
            SetUpSpecializations();
            SetUpConstruction();
            // Runs last, so the rebuild measures the texts and slots filled in by the steps above.
            UpdateLayouts();
        }

        void SetUpIcon() => icon.sprite = building.icon;

        void SetUpConstruction() => constructionPreview.SetUp(building);

        void SetUpWorkplaces()
        {
            // The counter is optional, and a panel without it skips the step.
            if (workplacesCounter == null)
                return;

            workplacesCounter.text = string.Format("x{0}", CountWorkplaces());
            // The counter's parent is hidden when the count is 0, so no "x0" is shown.
            workplacesCounter.SetParentActive(CountWorkplaces() > 0);
        }

        void SetUpTexts()
        {
            nameText.text = building.displayName.Text;
            // Joins three sentences with spaces: the building description, one of three move
            // texts, and the size text.
            descText.text = building.Description + " " + GetMoveDesc() + " " + GetSizeDesc();
        }

        public void UpdateLayouts()
        {
            // Walks the array from the last entry to the first, so groups later in the array are
            // rebuilt before earlier ones.
            for (int i = layoutGroups.Length - 1; i >= 0; i--)
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroups[i].transform as RectTransform);
        }

        void SetUpSpecializations()
        {
            specializationText.text = GetText("GameUI_BuildingPanel_SpecializationHeader") + building.GetTagsIconsText();
            // The header is hidden for a building with no tags, even though its text is still set.
            specializationText.SetParentActive(building.tags.Length > 0);
        }

        /// <summary>
        /// Checks the cases in order: not movable, movable with no cost, or movable with a cost
        /// that is shown as icons.
        /// </summary>
        string GetMoveDesc()
        {
            if (!building.movable)
                return GetText("GameUI_BuildingPreview_UnmovableDesc");

            if (!building.HasMovingCost())
                return GetText("GameUI_BuildingPreview_FreeToMoveDesc");

            return GetText(
                "GameUI_BuildingPreview_MovableCostDesc",
                building.movingCost.ToIconString());
        }

        string GetSizeDesc()
        {
            return GetText(
                "GameUI_BuildingPreview_Size",
                building.size.x,
                building.size.y);
        }

        protected virtual void EditorSetUp()
        {
            // Each reference that is not set is looked up by its child path under this object.
            this.EnsureComponent(workplacesCounter, out workplacesCounter, "MainPanel/Workers/Text");
            this.EnsureComponent(nameText, out nameText, "MainPanel/Name");
            this.EnsureComponent(icon, out icon, "MainPanel/IconParent/Icon");
            this.EnsureComponent(descText, out descText, "MainPanel/DescContainer/Desc");
            this.EnsureComponent(specializationText, out specializationText, "MainPanel/SpecText/Text");
            this.EnsureComponent(constructionPreview, out constructionPreview, "Construction");
            this.EnsureArray(layoutGroups, out layoutGroups);
        }
    }
}
