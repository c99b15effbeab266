/*
 * Base for recipe preview widgets. A subclass passes its recipe to SetUp, which stores it, fills
 * the name through the subclass's SetUpName, picks the grade sprite and shows the widget. The
 * grade tooltip is bound once in Start and reads the stored recipe only when it is shown, so it
 * always describes the recipe set most recently.
 */
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public abstract class BaseRecipePreview : GameMB
    {
        [SerializeField]
        protected TMP_Text nameText;

        [SerializeField]
        protected Image gradeIcon;

        [SerializeField]
        protected SimpleTooltipRemoteTrigger gradeTrigger;

        [Header("Settings")]
        [SerializeField]
        bool useRegularGradeIcon;

        RecipeModel recipeModel;


        protected abstract void SetUpName();

        protected virtual void Start()
        {
            // The tooltip gets a delegate rather than text, so later SetUp calls change what it
            // shows without being bound again.
            gradeTrigger.SetUp(GetGradeDesc);
        }

        protected void SetUp(RecipeModel recipeModel)
        {
            // Stored before the other steps because SetUpName overrides and GetGradeDesc read this
            // field.
            this.recipeModel = recipeModel;
            SetUpName();
            SetUpGrade();
            SetActive(true);
        }

        void SetUpGrade()
        {
            gradeIcon.sprite = useRegularGradeIcon
                ? recipeModel.grade.icon
                : recipeModel.grade.frameIcon;

            // Visibility depends on frameIcon in both modes, whichever sprite was chosen above.
            gradeIcon.enabled = recipeModel.grade.frameIcon != null;
        }

        string GetGradeDesc() => recipeModel.GetGradeDescription();

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(nameText, out nameText, "NameText");
            this.EnsureComponent(gradeIcon, out gradeIcon, "Grade");
            this.EnsureComponent(gradeTrigger, out gradeTrigger, "Grade");
        }
    }
}
