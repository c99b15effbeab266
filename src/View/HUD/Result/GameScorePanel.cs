/*
 * Each time the panel is enabled, it shows the difficulty score multiplier and rebuilds the score
 * rows from a new ScoreCalculator, reusing slots by index and hiding leftovers. The total shown is
 * the sum of the row points.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class GameScorePanel : GameMB
    {
        [SerializeField] private TMP_Text scoreCounter;
        [SerializeField] private TMP_Text multiplierText;

        [SerializeField] private List<ScoreSlot> scoreSlots;

        private void OnEnable()
        {
            SetUp();
        }

        private void SetUp()
        {
            SetUpMultiplier();
            SetUpScore();

            SetActive(true);
        }

        private void SetUpScore()
        {
            List<ScoreData> datas = new ScoreCalculator().GetScore();

            int slotCtr = 0;
            foreach (ScoreData data in datas) GetOrCreate(scoreSlots, slotCtr++).SetUp(data);
            HideRest(scoreSlots, slotCtr);

            // Row points are already multiplied and rounded per row in ScoreCalculator, so the
            // total is their plain sum; for example rows of 10 and 15 show 25.
            scoreCounter.text = GetText("GameUI_GameResult_Score", datas.Sum(s => s.points));
        }

        private void SetUpMultiplier()
        {
            // The "n1" format gives one decimal place, so a multiplier of 1.5 shows as "1.5" and 2
            // as "2.0".
            multiplierText.text = GetText("GameUI_GameResult_Multiplier", GameMB.BiomeService.Difficulty.scoreMultiplier.ToString("n1"));
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(scoreCounter, out scoreCounter, "RewardsHeader", 0);
            this.EnsureArray(scoreSlots, out scoreSlots, null, 0);
        }
    }
}
