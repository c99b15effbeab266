/*
 * On Start, shows the first active cycle goal on the result screen. It fills the goal's name and
 * description and one label-value slot per objective breakdown entry. The win or fail result text
 * appears two frames later.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.Goals;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class WorldEventGameResultPanel : GameMB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text result;
        [SerializeField] private List<LabelValueSlot> slots;

        private GoalState state;
        private GoalModel model;

        public void Start()
        {
            SetUp();
        }

        private void SetUp()
        {
            SetUpGoal();
            SetUpTexts();
            SetUpResultText().Forget();
            SetUpSlots();
        }

        private void SetUpGoal()
        {
            // Enumerable.First throws if there are no active cycle goals, so this panel needs at
            // least one.
            state = MB.WorldStateService.Cycle.activeCycleGoals.First();
            model = MB.Settings.GetGoal(state.model);
        }

        private void SetUpTexts()
        {
            nameText.text = model.displayName.Text;
            descText.text = model.Description;
        }

        private void SetUpSlots()
        {
            int slotCtr = 0;
            foreach (KeyValuePair<string, string> goal in model.GetObjectivesBreakdown())
            {
                // Each breakdown key becomes a slot label and its value the slot value; unused
                // slots are hidden afterwards.
                GetOrCreate(slots, slotCtr++).SetUp(goal.Key, goal.Value);
            }

            HideRest(slots, slotCtr);
        }

        private string GetResultText()
        {
            // The goal state's completed flag picks the win or fail text.
            return GetText(state.completed ? "WorldUI_WorldEventSummary_Result_Win" : "WorldUI_WorldEventSummary_Result_Fail");
        }

        private async UniTaskVoid SetUpResultText()
        {
            result.text = "";
            // The text stays blank for two frames; the destroy token cancels the wait if the panel
            // is destroyed first.
            await Tasks.DelayFrame(2, GetDestroyToken());
            result.text = GetResultText();
        }

        private void EditorSetUp()
        {
            this.EnsureArray(slots, out slots, null, 0);
        }
    }
}
