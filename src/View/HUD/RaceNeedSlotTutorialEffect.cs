/*
 * Highlights a need slot during the second tutorial of the current biome, only on slots bound to
 * the first race in RacesService.Races. When the tutorial phase becomes Needs, the highlight turns
 * on after a delay staggered by sibling order. When the phase becomes NeedsMany, it turns off.
 */
using Rendania.Model;
using Rendania.Tutorial.Model;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class RaceNeedSlotTutorialEffect : GameMB
    {
        [SerializeField] private float initialDelay = 2f;
        [SerializeField] private float delayPerSlot = 0.2f;
        [SerializeField] private UIHighlight highlight;

        public void SetUp(RaceModel race)
        {
            if (ShouldSkip(race))
            {
                return;
            }

            TutorialService.Phase
                           .Where(p => p == TutorialPhase.Needs)
                           .Delay(GetDelay(), true)
                           .Subscribe(highlight.Highlight)
                           .AddTo(this);
            TutorialService.Phase
                           .Where(p => p == TutorialPhase.NeedsMany)
                           .Subscribe(highlight.Unhighlight)
                           .AddTo(this);
        }

        private float GetDelay()
        {
            // Later siblings light up later. With the defaults, index 2 waits 2 + 0.2 × 2 = 2.4
            // seconds.
            return initialDelay + delayPerSlot * transform.GetSiblingIndex();
        }

        private bool ShouldSkip(RaceModel race)
        {
            // Skips when this isn't the biome's second tutorial, or when the race isn't the first
            // entry of RacesService.Races.
            return !TutorialService.IsSecondTutorial(Biome)
                   || race != RacesService.Races.First();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(highlight, out highlight, "Icon/Highlight");
        }

    }
}
