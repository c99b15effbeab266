/*
 * Sets up the score and world-event tabs on the result screen and hides the panel in tutorials and
 * sealed biomes. When the cycle has active goals and the current world map field has an event, the
 * event tab opens first. Otherwise the score tab opens and the event tab is disabled.
 */
using Rendania.View.UI;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class GameResultTabsPanel : GameMB
    {
        [SerializeField] private TabsButton scoreTab;
        [SerializeField] private TabsButton eventTab;

        private void Start()
        {
            if (!ShouldBeActive())
            {
                Deactivate();
                return;
            }

            scoreTab.SetUp(Pick);
            eventTab.SetUp(Pick);

            if (!HasAnyGoal())
            {
                scoreTab.OnClick();
                eventTab.SetInteractable(false);
            }
            else
            {
                eventTab.OnClick();
            }
        }

        /// <summary>
        /// Unpicking both tabs before picking the clicked one leaves exactly one tab picked.
        /// </summary>
        private void Pick(TabsButton tab)
        {
            scoreTab.Unpick();
            eventTab.Unpick();
            tab.Pick();
        }

        private static bool ShouldBeActive()
        {
            return !MB.TutorialService.IsAnyTutorial(GameMB.Biome) &&
                   !GameMB.GameSealService.IsSealedBiome();
        }

        private bool HasAnyGoal()
        {
            // Both must hold: at least one active cycle goal, and an event on the world map field
            // this game is played on.
            return MB.WorldStateService.Cycle.activeCycleGoals.Count > 0 &&
                   MB.WorldStateService.HasEvent(GameMB.StateService.Conditions.worldMapField);
        }
    }
}
