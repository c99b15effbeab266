/*
 * Shows one blight post recipe: its product, its ingredient sets, its limit, its production time
 * and whether it is switched on. SetUp stores the post and recipe state, resolves the model from
 * settings, and then fills the base slot and each sub-panel. Every frame, Update recomputes the
 * highlight for each ingredient set against current stock. When an ingredient is disallowed and
 * the client preference is on, its stock is returned to main storage and workers delivering it are
 * stopped. Every interaction is reported through the optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.Popups.Recipes;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Rendania.Buildings.UI {
  public class BlightPostRecipeSlot : BaseRecipeSlot {

    [SerializeField] GameObject finalProductSign;
    [SerializeField] BlightPostRecipeLimitPanel limitPanel;
    [SerializeField] GameObject activeBlend;
    [SerializeField] List<IngredientSlot> ingredientsSlots;
    [SerializeField] List<GoodsSetSlotHighlight> setsHighlights;
    [Header("Optional")]
    [SerializeField] Button finalProductButton;
    [Header("Manual Refs")]
    [SerializeField] List<Transform> combineSigns;

    BlightPost post;
    BlightPostRecipeState state;
    BlightPostRecipeModel model;
    /// <summary>
    /// Stays null when the two-argument SetUp is used; OnAnyInteraction invokes it with a null
    /// check.
    /// </summary>
    Action interactionCallback;

    protected override void Start() {
      base.Start();
      CallWhenGameReady(StartButton);
    }

    private void StartButton() {
      if (finalProductButton == null) { return; }
      finalProductButton.AddCallback(OpenRecipesPopup);
      // The button stays visible but cannot be clicked during the first tutorial of the current
      // biome.
      finalProductButton.enabled = !TutorialService.IsFirstTutorial(GameMB.Biome);
    }

    public void SetUp(BlightPost post, BlightPostRecipeState state) {
      this.post = post;
      this.state = state;
      // The model must be resolved first, because the base setup, the name, the time and the
      // product all read it.
      SetUpModel();
      SetUpBaseClass();
      SetUpRequirements();
      SetUpLimit();
      SetUpTime();
      SetUpBlend();
      SetActive(true);
    }

    /// <param name="interactionCallback"> Used to notify parent popup when user fiddles with recipe slot </param>
    public void SetUp(BlightPost post, BlightPostRecipeState state, Action interactionCallback) {
      this.interactionCallback = interactionCallback;
      SetUp(post, state);
    }

    void SetUpModel() {
      model = Settings.GetBlightPostRecipe(state.model);
    }

    protected override RecipeModel GetRecipe() => model;

    private void SetUpBlend() {
      activeBlend.SetActive(!state.active);
    }

    void SetUpBaseClass() {
      // The argument types pick the base class's three-argument SetUp, not this class's overloads.
      SetUp(post, model, state);
    }

    protected override void SetUpName() {
      nameText.text = model.producedGood.DisplayName;
    }

    private void SetUpRequirements() {
      int i = 0;
      foreach (var set in state.ingredients) {
        this.GetOrCreate(ingredientsSlots, i++).SetUpActive(set, OnIngredientChanged);
      }
      this.HideRest(ingredientsSlots, i);

      int j = 0;
      // Combine signs sit between ingredient slots, so i sets need i - 1 signs. For 3 sets, signs
      // 0 and 1 are shown. With 0 or 1 set the loop does not run, j stays 0, and every sign goes
      // to HideRest.
      for (j = 0; j < i - 1; j++) {
        this.GetOrCreate(combineSigns, j).SetActive(true);
      }
      this.HideRest(combineSigns, j);
    }

    private void SetUpRequirementsHighlights() {
      int i = 0;
      foreach (var set in state.ingredients) {
        var highlightSlot = this.GetOrCreate(setsHighlights, i++);
        // Each highlight gets the size of its set and whether any allowed ingredient in that set
        // can currently be supplied.
        highlightSlot.SetUp(set.Length, HasGoodsToStart(set));
      }
      this.HideRest(setsHighlights, i);
    }

    private void OnIngredientChanged(IngredientState state) {
      OnAnyInteraction();
      // Allowing an ingredient only notifies the parent. Removing stock and stopping workers apply
      // only when an ingredient becomes disallowed.
      if (state.allowed) {
        return;
      }
      if (!ClientPrefsService.AutoRemoveDisabledIngredients.Value) {
        return;
      }
      RemoveFromIngredients(state);
      StopWorkersWithIngredients(state);
    }

    private void RemoveFromIngredients(IngredientState state) {
      // Takes the whole amount of this good held in the post's ingredient storage.
      var good = new Good(state.good.name, post.state.ingredientsStorage.GetAmount(state.good.name));
      // The amount goes into main storage as an ingredients return before it is removed from the
      // post's storage.
      GameMB.StorageService.Store(good, post.model.Name, post.Id, StorageOperationType.IngredientsReturn);
      post.state.ingredientsStorage.Remove(good);
    }

    private void StopWorkersWithIngredients(IngredientState state) {
      foreach (var workerId in post.state.workers) {
        if (
          GameMB.VillagersService.IsAlive(workerId)
          && IsDelivering(GameMB.VillagersService.GetVillager(workerId), state.good)
        ) {
          // Stops a live worker that is carrying the good, or that holds a lock on it in main
          // storage.
          GameMB.VillagersService.GetVillager(workerId).role.StopCurrentAction();
        }
      }
    }

    private bool IsDelivering(Characters.Villagers.Villager villager, Good good) {
      if (villager.state.carriedGood.name == good.name) {
        return true;
      }
      // Covers a villager that has reserved the good in main storage but is not carrying it yet.
      return GameMB.StorageService.Main.HasLockedGoodFor(villager.Id)
        && GameMB.StorageService.Main.PeekLock(villager.Id).name == good.name;
    }

    bool HasGoodsToStart(IngredientState[] set) {
      // An inactive recipe always reports true, so a paused recipe never shows a missing-goods
      // highlight.
      if (!state.active) {
        return true;
      }
      // Disallowed ingredients are skipped. The check passes if any allowed one is available in
      // main storage or already held by the post. An empty set returns false.
      foreach (var ingredient in set) {
        if (!ingredient.allowed) {
          continue;
        }
        if (GameMB.StorageService.Main.IsAvailable(ingredient.good)) {
          return true;
        }
        if (post.state.ingredientsStorage.Contains(ingredient.good)) {
          return true;
        }
      }
      return false;
    }

    private void Update() {
      // Runs every frame because storage contents change without any callback reaching this slot.
      SetUpRequirementsHighlights();
    }

    protected override void SetUpGood() {
      base.SetUpGood();
      // The equals sign shows only when the recipe has required goods.
      finalProductSign.SetActive(model.requiredGoods.Length > 0);
    }

    protected override Good GetProduct() => model.producedGood.ToGood();

    protected override void OnToggleClicked() {
      // The post switches production first, so SetUpBlend reads the new state.active.
      post.SwitchProductionOf(state);
      SetUpBlend();
      OnAnyInteraction();
    }

    void OnAnyInteraction() {
      interactionCallback?.Invoke();
    }

    private void SetUpTime() {
      // Shows the production time after building effects have adjusted the recipe's base time.
      SetUpTime(GameMB.EffectsService.GetBuildingProductionTime(post, model, model.productionTime));
    }

    private void SetUpLimit() {
      limitPanel.SetUp(post, state);
    }

    void OpenRecipesPopup() {
      GameMB.GameBlackboardService.RecipesPopupRequested.OnNext(new RecipesPopupRequest(model.producedGood.good, true));
    }

    protected override void EditorSetUp() {
      base.EditorSetUp();
      EnsureComponent(finalProductSign, out finalProductSign, "Slots/Equal");
      this.EnsureComponent(finalProductButton, out finalProductButton, "Slots/FinishedGoodSlot");
      this.EnsureComponent(limitPanel, out limitPanel, "Limit");
      EnsureComponent(activeBlend, out activeBlend, "Blend");
      this.EnsureArray(ingredientsSlots, out ingredientsSlots);
      this.EnsureArray(setsHighlights, out setsHighlights);
    }
  }
}
