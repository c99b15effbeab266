/*
 * Turns clicks on the up and down buttons into a one-step change of the recipe's prio, then
 * reports the changed state to the callback from SetUp. SetUp must run before any click, since
 * ChangePrio writes to the stored state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// Moves a recipe up or down the order in which its workshop makes them
    /// </summary>
    public class WorkshopRecipePrioPanel : GameMB
    {
        [SerializeField] Button upButton;
        [SerializeField] Button downButton;

        WorkshopRecipeState state;
        Action<WorkshopRecipeState> onPrioChanged;

        void Start()
        {
            // Up lowers prio, because the workshop panel sorts recipes by prio in ascending order.
            upButton.AddCallback(() => ChangePrio(-1));
            downButton.AddCallback(() => ChangePrio(1));
        }

        public void SetUp(WorkshopRecipeState state, Action<WorkshopRecipeState> onPrioChanged)
        {
            this.state = state;
            this.onPrioChanged = onPrioChanged;
        }

        void ChangePrio(int change)
        {
            // No bound is applied, so prio can fall below zero.
            state.prio += change;
            onPrioChanged?.Invoke(state);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(upButton, out upButton, "Up");
            this.EnsureComponent(downButton, out downButton, "Down");
        }
    }
}
