/*
 * One row of the housing tooltip. The label carries the race's plural name, and the amount comes
 * from its racial housing need presentation, the same figure HousingHUDTooltip subtracts from
 * basic housing. SetUp fills the texts and then activates the row, so a row hidden earlier shows
 * again.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class HousingHUDTooltipRaceSlot : GameMB
    {
        [SerializeField] private TMP_Text label;
        [SerializeField] private TMP_Text amountText;

        public void SetUp(RaceModel race)
        {
            SetUpTexts(race);
            Activate();
        }

        private void SetUpTexts(RaceModel race)
        {
            label.text = GetText("GameUI_HousingHUDTooltip_RacialHouses", race.pluralName);
            amountText.text = race.racialHousingNeed.presentation.GetAmountFor(race).ToString();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(label, out label);
            this.EnsureComponent(amountText, out amountText, "Amount");
        }

    }
}
