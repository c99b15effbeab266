/*
 * Slot summing a race's resolve effects classed as "other", for either the positive or the
 * negative category picked by the serialized flag. SetUp stores the race and the tooltip anchor,
 * refreshes once, and activates the slot; Unity then calls Update every frame. The text shows the
 * category's summed impact. When no effect qualifies, the icon is greyed and the text hidden.
 * Hovering moves the shared tooltip to the anchor and shows the race's effects of this category.
 */
using Rendania.Characters.UI;
using Rendania.Model;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class RaceOtherEffectsSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TMP_Text impactText;
        [SerializeField] private Image icon;
        [SerializeField] private ResolveOtherEffectsTooltip tooltip;
        [SerializeField] private bool positiveCategory;

        private RaceModel race;
        private Transform topEdgeAnchor;

        public void SetUp(RaceModel race, Transform topEdgeAnchor)
        {
            this.race = race;
            this.topEdgeAnchor = topEdgeAnchor;
            Update();
            SetActive(true);
        }

        private void Update()
        {
            UpdateTexts();
            // The count of qualifying effects decides the look, not the impact sum. A sum of zero
            // from two opposite effects still shows the icon in colour.
            AdjustToAmount(GetOthersAmount());
        }

        private void UpdateTexts()
        {
            impactText.text =
                RichTextService.GetFormatedCounter(
                    ResolveService.GetOthersImpact(race.Name, positiveCategory));
        }

        private void AdjustToAmount(int amount)
        {
            icon.material = amount > 0 ? null : Prefabs.UIGreyscaleMaterial;
            impactText.enabled = amount > 0;
        }

        private int GetOthersAmount()
        {
            // Counts the race's effect entries that ShouldDisplayAsOther accepts for this
            // category. Each entry's key and value are passed through.
            return ResolveService.Effects[race.Name]
                                 .Count(e => ResolveService.ShouldDisplayAsOther(e.Key,
                                            e.Value, positiveCategory));
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            // The tooltip is moved to the anchor before Show, so it opens at the panel's top edge
            // rather than at its last position.
            tooltip.transform.position = topEdgeAnchor.position;
            tooltip.Show(race, positiveCategory);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            tooltip.Hide(race);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(impactText, out impactText, "AverageText");
            this.EnsureComponent(tooltip, out tooltip, "OtherEffectsTooltip");
        }

    }
}
