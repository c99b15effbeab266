using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// This tooltip is not included within the general hierarchy of Tooltips (parent-child) since it has own handling logic.
    /// This is because this tooltip needs to be set separately for each character so there can't be only one central instance
    /// </summary>
    public class ResolveTooltip : Tooltip
    {
        #region Props
        [SerializeField] private TMP_Text sumCounter;
        [SerializeField] private TMP_Text baseCounter;
        [SerializeField] private TMP_Text positiveCounter;
        [SerializeField] private TMP_Text negativeCounter;
        #endregion

        #region Construction
        private Villager villager;

        public void Show(RectTransform target, Villager villager)
        {
            this.villager = villager;

            SetUpTexts();
            AnimateShow(target);
        }
        
        private void SetUpTexts()
        {
            // The sum is the race's initial resolve, rounded, plus all effect impacts. Positive
            // and negative totals are shown separately below.
            sumCounter.text = RichTextService.GetColoredCounter(villager.raceModel.initialResolve.RoundToIntMath() + villager.GetResolveImpact());
            baseCounter.text = RichTextService.GetColoredCounter(villager.raceModel.initialResolve.RoundToIntMath());
            positiveCounter.text = RichTextService.GetFormatedCounter(GetPositiveSum());
            negativeCounter.text = RichTextService.GetFormatedCounter(GetNegativeSum());
        }

        /// <summary>
        /// Splits effect values by sign. For example, effects of +3, -2 and +1 give a positive
        /// total of 4 and a negative total of -2.
        /// </summary>
        private int  GetPositiveSum() => villager.state.resolveEffects.Values.Sum(e => e.Resolve > 0 ? e.Resolve : 0);
        private int  GetNegativeSum() => villager.state.resolveEffects.Values.Sum(e => e.Resolve < 0 ? e.Resolve : 0);
        #endregion

        #region Editor
        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(sumCounter, out sumCounter, "Sum/Counter");
            this.EnsureComponent(baseCounter, out baseCounter, "Base/Counter");
            this.EnsureComponent(positiveCounter, out positiveCounter, "PositiveTotal/Counter");
            this.EnsureComponent(negativeCounter, out negativeCounter, "NegativeTotal/Counter");
        }
        #endregion
    }
}
