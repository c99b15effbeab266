/*
 * Tooltip summarizing housing: the homeless count, the basic housing left, and one row per
 * revealed race with that race's racial housing figure. Show fills the texts, reuses or creates a
 * row for each revealed race, hides any surplus rows, resizes to the used count, then animates in
 * at the target.
 */
using Rendania.Buildings;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class HousingHUDTooltip : Tooltip
    {
        [SerializeField] private TMP_Text homelessText;
        [SerializeField] private TMP_Text basicHousingLeft;
        [SerializeField] private SimpleVerticalResizer resizer;
        [SerializeField] private List<HousingHUDTooltipRaceSlot> slots;

        public void Show(RectTransform target)
        {
            SetUpBasicTexts();
            SetUpRacialTexts();
            AnimateShow(target);
        }

        private void SetUpBasicTexts()
        {
            homelessText.text = VillagersService.GetHomelessAmount().ToString();
            basicHousingLeft.text = CalculateBasicHousingLeft().ToString();
        }

        /// <summary>
        /// Free places in all houses minus every revealed race's racial housing amount. For
        /// example, houses with 4 and 6 places left and racial amounts 3 and 2 give 10 - 5 = 5.
        /// </summary>
        private int CalculateBasicHousingLeft()
        {
            return BuildingsService.Houses.Values.Sum(h => h.GetPlacesLeft()) -
                   RacesService.ReaveledRaces.Sum(GetRacialHousesLeftFor);
        }

        private int GetRacialHousesLeftFor(Rendania.Model.RaceModel race)
        {
            return race.racialHousingNeed.presentation.GetAmountFor(race);
        }

        private void SetUpRacialTexts()
        {
            // Counts the rows used. After the loop it equals the number of revealed races, which
            // sets both where hiding starts and the resize count.
            var i = 0;
            foreach (var race in RacesService.ReaveledRaces)
            {
                GetOrCreate(slots, i++).SetUp(race);
            }

            HideRest(slots, i);
            resizer.Resize(i);
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(resizer, out resizer);
            this.EnsureComponent(homelessText, out homelessText, "StatusTexts/Homless/Desc");
            this.EnsureComponent(basicHousingLeft, out basicHousingLeft, "StatusTexts/Basic/Desc");
            this.EnsureArray(slots, out slots);
        }

    }
}
