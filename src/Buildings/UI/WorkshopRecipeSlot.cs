/*
 * Interactive row for one of a placed workshop's recipe states. It resolves the recipe model from
 * settings, then sets up the limit and priority panels, the inactive blend, one ingredient slot
 * per set with "or" separators, and the production time. Toggling and ingredient changes act on
 * the live workshop. When an ingredient is disallowed and the player preference allows it, stock
 * nobody uses is returned to main storage and workers delivering it are stopped. Update redraws
 * the missing-goods markers and the effect-adjusted time every frame.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class WorkshopRecipeSlot : BaseRecipeSlot
    {
        [SerializeField]
        WorkshopRecipeLimitPanel limitPanel;

        [SerializeField]
        WorkshopRecipePrioPanel prioPanel;

        [SerializeField]
        GameObject finalProductSign;

        [SerializeField]
        GameObject activeBlend;

        [SerializeField]
        List<IngredientSlot> ingredientsSlots;

        [SerializeField]
        List<GoodsSetSlotHighlight> setsHighlights;

        [Header("Optional")]
        [SerializeField]
        Button finalProductButton;

        [SerializeField]
        Rendania.View.Options.UIParticle slotUpParticle;

        [SerializeField]
        Rendania.View.Options.UIParticle slotDownParticle;

        [Header("Manual Refs")]
        [SerializeField]
        List<Transform> combineSigns;


        Workshop workshop;
        WorkshopRecipeState state;
        WorkshopRecipeModel model;
        Action interactionCallback;
        /// <summary>
        /// Handed on to the priority panel.
        /// </summary>
        Action<WorkshopRecipeState> onPrioChanged;


        public WorkshopRecipeState State => state;


        protected override void Start()
        {
            base.Start();
            // The button is set up only once the game is ready, because the tutorial check needs
            // the biome.
            CallWhenGameReady(StartButton);
        }

        void StartButton()
        {
            if (finalProductButton == null)
                return;

            finalProductButton.AddCallback(OpenRecipesPopup);
            // The button is disabled during the first tutorial of the current biome.
            finalProductButton.enabled = !MB.TutorialService.IsFirstTutorial(GameMB.Biome);
        }


        public void SetUp(Workshop workshop, WorkshopRecipeState state, Action<WorkshopRecipeState> onPrioChanged)
        {
            this.workshop = workshop;
            this.state = state;
            this.onPrioChanged = onPrioChanged;
            // The model must be resolved first, because the base setup and every later step read
            // it.
            SetUpModel();
            SetUpBaseClass();
            SetUpLimit();
            SetUpPrio();
            SetUpBlend();
            SetUpRequirements();
            SetUpTime();
            SetActive(true);
        }

        // A different overload of a set up is used by the edit panel, that gives the possibility of an external on change callback
        public void SetUp(Workshop workshop, WorkshopRecipeState state, Action interactionCallback, Action<WorkshopRecipeState> onPrioChanged)
        {
            this.interactionCallback = interactionCallback;
            SetUp(workshop, state, onPrioChanged);
        }


        /// <summary>
        /// The state holds only a reference, and the full recipe model is looked up in the
        /// settings.
        /// </summary>
        void SetUpModel() => model = MB.Settings.GetWorkshopRecipe(state.model);

        protected override RecipeModel GetRecipe() => model;

        void SetUpBaseClass() => SetUp(workshop, model, state);

        protected override void SetUpName() => nameText.text = model.producedGood.DisplayName;

        void SetUpLimit() => limitPanel.SetUp(workshop, state);

        void SetUpPrio()
        {
            // The priority panel is optional.
            if (prioPanel == null)
                return;

            prioPanel.SetUp(state, onPrioChanged);
        }

        /// <summary>
        /// The blend covers the slot while the recipe is switched off.
        /// </summary>
        void SetUpBlend() => activeBlend.SetActive(!state.active);

        void SetUpRequirements()
        {
            // Setting up requirements separated by an 'or'
            int setsUsed = 0;
            foreach (var set in state.ingredients)
                ingredientsSlots.GetOrCreate(setsUsed++).SetUpActive(set, OnIngredientChanged);

            ingredientsSlots.HideRest(setsUsed);

            // Showing the right amount of separators
            int i = 0;
            // The separators follow the same rule as the sets: set count minus one, or none.
            for (i = 0; i < setsUsed - 1; i++)
                combineSigns.GetOrCreate(i).SetActive(true);

            combineSigns.HideRest(i);
        }

        void OnIngredientChanged(IngredientState state)
        {
            // The external callback runs on every change, before any of the early returns.
            OnAnyInteraction();

            // Only disallowing an ingredient leads to the cleanup below, and it happens only when
            // the preference is on and no active recipe still allows that good.
            if (state.allowed)
                return;

            if (!MB.ClientPrefsService.AutoRemoveDisabledIngredients.Value)
                return;

            if (AnyRecipesUses(state.good))
                return;

            RemoveFromIngredients(state);
            StopWorkersWithIngredients(state);
        }

        bool AnyRecipesUses(Good good)
        {
            // Scans every active recipe of this workshop, including this one, whose
            // just-disallowed entry no longer counts. Goods are matched by name.
            foreach (var r in workshop.state.recipes)
            {
                if (!r.active)
                    continue;

                foreach (var set in r.ingredients)
                    foreach (var g in set)
                        if (g.allowed && g.good.name == good.name)
                            return true;
            }

            return false;
        }

        void RemoveFromIngredients(IngredientState state)
        {
            // Takes the full amount of the good held in the workshop's ingredient storage, stores
            // that amount in main storage, then removes the same amount locally.
            var good = new Good(state.good.name, workshop.state.ingredientsStorage.GetAmount(state.good.name));
            GameMB.StorageService.Store(good, workshop.model.Name, workshop.Id, StorageOperationType.IngredientsReturn);
            workshop.state.ingredientsStorage.Remove(good);
        }

        void StopWorkersWithIngredients(IngredientState state)
        {
            // Villagers who are not alive are skipped before they are looked up.
            foreach (int id in workshop.state.workers)
                if (GameMB.VillagersService.IsAlive(id) && IsDelivering(GameMB.VillagersService.GetVillager(id), state.good))
                    GameMB.VillagersService.GetVillager(id).role.StopCurrentAction();
        }

        bool IsDelivering(Characters.Villagers.Villager villager, Good good)
        {
            // A worker counts as delivering if it carries the good, or if it holds a lock on main
            // storage whose peeked good has the same name.
            if (villager.state.carriedGood.name == good.name)
                return true;

            if (!GameMB.StorageService.Main.HasLockedGoodFor(villager.Id))
                return false;

            return GameMB.StorageService.Main.PeekLock(villager.Id).name == good.name;
        }

        void SetUpRequirementsHighlights()
        {
            // Setting markers for missing requirements (each set separately)
            int setsUsed = 0;
            // One marker per ingredient set, given the set size and whether the set can be
            // started.
            foreach (var set in state.ingredients)
                setsHighlights.GetOrCreate(setsUsed++).SetUp(set.Length, HasGoodsToStart(set));

            setsHighlights.HideRest(setsUsed);
        }

        bool HasGoodsToStart(IngredientState[] set)
        {
            // An inactive recipe is never marked as missing goods.
            if (!state.active)
                return true;

            // A set is satisfied if any allowed alternative has enough in storage, or is already
            // held in the workshop's ingredient storage. Disallowed entries are skipped, so a set
            // where every entry is disallowed returns false.
            foreach (var g in set)
            {
                if (!g.allowed)
                    continue;

                if (GameMB.StorageService.GetAmountWithLimit(g.good.name) >= g.good.amount)
                    return true;

                if (workshop.state.ingredientsStorage.Contains(g.good))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs every frame because storage amounts and production effects can change at any time.
        /// </summary>
        private void Update()
        {
            SetUpRequirementsHighlights();
            SetUpTime();
        }

        protected override void SetUpGood()
        {
            base.SetUpGood();
            finalProductSign.SetActive(model.requiredGoods.Length > 0);
        }

        protected override Good GetProduct() => model.producedGood.ToGood();


        protected override void OnToggleClicked()
        {
            // Switches the production on the workshop first, then redraws the blend from the
            // updated state.
            workshop.SwitchProductionOf(state);
            SetUpBlend();
            OnAnyInteraction();
        }

        void OnAnyInteraction() => interactionCallback?.Invoke();

        /// <summary>
        /// The model's base time is passed through the effects service for this workshop, so the
        /// shown time includes active effects.
        /// </summary>
        void SetUpTime() => SetUpTime(GameMB.EffectsService.GetBuildingProductionTime(workshop, model, model.productionTime));

        public void OnGlobalLimitChanged(int globalLimit) => limitPanel.GlobalLimitChanged(globalLimit);


        /// <summary>
        /// Opens the recipes popup for the produced good.
        /// </summary>
        void OpenRecipesPopup() =>
            GameMB.GameBlackboardService.RecipesPopupRequested.OnNext(new Rendania.View.Popups.Recipes.RecipesPopupRequest(model.producedGood.good, true));


        public void ShowMovedDownParticle()
        {
            slotDownParticle.Restart();
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.RecipeSlotMoved);
        }

        public void ShowMovedUpParticle()
        {
            slotUpParticle.Restart();
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.RecipeSlotMoved);
        }


        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(limitPanel, out limitPanel, "Limit");
            this.EnsureComponent(prioPanel, out prioPanel, "PrioPanel");
            EnsureComponent(finalProductSign, out finalProductSign, "Slots/Equal");
            this.EnsureComponent(finalProductButton, out finalProductButton, "Slots/FinishedGoodSlot");
            EnsureComponent(activeBlend, out activeBlend, "Blend");
            this.EnsureComponent(slotUpParticle, out slotUpParticle, "Particle From Up");
            this.EnsureComponent(slotDownParticle, out slotDownParticle, "Particle From Down");

            this.EnsureArray(ingredientsSlots, out ingredientsSlots);
            this.EnsureArray(setsHighlights, out setsHighlights);
        }
    }
}
