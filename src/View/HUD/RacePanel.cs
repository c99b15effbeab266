/*
 * Fills a race's panel on SetUp with its name, favoring button, one slot per visible need, and the
 * positive and negative effect slots. The panel's top is set level with the given anchor. Need
 * slots are reused from the list and the rest are hidden. The panel is saved hidden and opens and
 * closes only through Show and Hide.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A race's panel under its HUD slot: the race's name, its needs, its other resolve effects and the favoring of it
    /// </summary>
    public class RacePanel : GameMB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] FavoringButton favoringButton;
        [SerializeField] Button hideButton;
        [SerializeField] List<RaceNeedSlot> needsSlots;
        [SerializeField] RaceOtherEffectsSlot positiveEffectsSlot;
        [SerializeField] RaceOtherEffectsSlot negativeEffectsSlot;

        public void SetUp(RaceModel race, Transform topEdgeAnchor)
        {
            nameText.text = race.pluralName.Text;
            favoringButton.SetUp(race);
            hideButton.AddCallback(Hide);
            // Only y changes, so the panel keeps its own x and depth.
            transform.position = new Vector3(transform.position.x, topEdgeAnchor.position.y, transform.position.z);

            var i = 0;
            // Hidden needs take no slot: with needs A, hidden B and C, slots 0 and 1 show A and C.
            foreach (var need in race.needs.Where(n => n.isVisible))
                needsSlots.GetOrCreate(i++).SetUp(race, need);
            needsSlots.HideRest(i);
            positiveEffectsSlot.SetUp(race, topEdgeAnchor);
            negativeEffectsSlot.SetUp(race, topEdgeAnchor);
        }

        public void Show() => SetActive(true);

        public void Hide() => SetActive(false);

        void EditorSetUp()
        {
            EnsureComponent(nameText, out nameText, "Name");
            EnsureComponent(favoringButton, out favoringButton, "FavoringButton");
            EnsureComponent(hideButton, out hideButton, "HideButton");
            EnsureArray(needsSlots, out needsSlots, "Needs");
            EnsureComponent(positiveEffectsSlot, out positiveEffectsSlot, "OtherEffects/Positive");
            EnsureComponent(negativeEffectsSlot, out negativeEffectsSlot, "OtherEffects/Negative");
            ViewFactory.Set(positiveEffectsSlot, "positiveCategory", true);
            // Saved inactive, so the panel stays hidden until Show.
            SetActive(false);
        }
    }
}
