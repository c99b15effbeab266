/*
 * Shows a villager's total resolve (its race's initial resolve rounded to an int plus its current
 * resolve impact) as a colored counter. While the pointer is over it, it opens a ResolveTooltip
 * for that villager. SetUp must be called first; until then Update skips the refresh.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.Characters.Villagers
{
    public class ResolveCounter : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        #region Props
        [SerializeField] private TMP_Text counter;
        [SerializeField] private ResolveTooltip tooltip;
        #endregion

        #region Construction
        private Villager villager;

        public void SetUp(Villager villager)
        {
            this.villager = villager;
        }
        #endregion

        #region Visuals
        /// <summary>
        /// Recomputed every frame rather than on change, so the counter follows impact changes
        /// without any event wiring.
        /// </summary>
        private void Update()
        {
            if (villager != null)
                UpdateRaceImpactCounter(villager.raceModel.initialResolve.RoundToInt() + villager.GetResolveImpact());
        }

        private void UpdateRaceImpactCounter(int impact) => counter.text = RichTextService.GetColoredCounter(impact, colorize: true);
        #endregion

        #region Listeners
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) => tooltip.Show(RectTransform, villager);

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => tooltip.ForceHide();

        /// <summary>
        /// Hides the tooltip when this counter is disabled, since no pointer-exit event will arrive
        /// then.
        /// </summary>
        private void OnDisable() => tooltip.ForceHide();
        #endregion

        #region Editor
        private void EditorSetUp()
        {
            this.EnsureComponent(counter, out counter, "Counter");
            this.EnsureComponent(tooltip, out tooltip, "Tooltip");
        }
        #endregion
    }
}
