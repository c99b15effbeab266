/*
 * Shows one ScoreData row as a label and points. It gives the tooltip trigger a callback that
 * reads the tooltip from the row last passed to SetUp.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class ScoreSlot : GameMB
    {
        [SerializeField] private TMP_Text label;
        [SerializeField] private TMP_Text score;
        [SerializeField] private SimpleTooltipRemoteTrigger tooltipTrigger;

        private ScoreData data;

        private void Start()
        {
            // The callback reads data when the tooltip is requested, so later SetUp calls change
            // the tooltip without registering again.
            tooltipTrigger.SetUp(GetTooltipDesc);
        }

        public void SetUp(ScoreData data)
        {
            this.data = data;

            label.text = data.label;
            score.text = data.points.ToString();
        }

        private string GetTooltipDesc()
        {
            return data.tooltip;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(label, out label, "Label", 0);
            this.EnsureComponent(score, out score, "Score", 0);
            // The trigger sits on the Label object, so hovering the label shows the tooltip.
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger, "Label", 0);
        }
    }
}
