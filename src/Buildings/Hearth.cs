using System.Linq;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;
using Rendania.View;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// The fire of the settlement, where newcomers arrive and villagers rest
  /// </summary>
  public class Hearth : ProductionBuilding
  {
    public HearthModel model;
    public HearthState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    public override ProductionBuildingState ProductionState => state;

    /// <summary>
    /// A new hearth comes with its fire burning full.
    /// </summary>
    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (HearthModel)model;
      this.state = (HearthState)state;
      if (!state.finished)
        this.state.burningTimeLeft = this.model.maxBurningTime;
      base.SetUp(model, state);
    }

    /// <summary>
    /// The fire burns down; once it is out, it takes one of the first fuel that the storage holds.
    /// </summary>
    protected override void OnUpdate()
    {
      state.burningTimeLeft = Mathf.Max(0f, state.burningTimeLeft - Time.deltaTime);
      if (state.burningTimeLeft <= 0f)
        Refuel();
      state.isUsingFire = state.burningTimeLeft > 0f;
      foreach (var recipe in model.sacrificeRecipes.Where(r => GetSacrificeStacks(r) > 0))
        BurnSacrifice(recipe);
    }

    public int GetSacrificeStacks(HearthSacrificeRecipe recipe) => state.sacrifices.GetSafe(recipe.Name);

    /// <summary>
    /// The player stacks a sacrifice up to what the effects allow; each stack holds its effect once.
    /// </summary>
    public void SetSacrificeStacks(HearthSacrificeRecipe recipe, int stacks)
    {
      stacks = Mathf.Clamp(stacks, 0, EffectsService.GetMaxStacksFor(recipe));
      for (var i = GetSacrificeStacks(recipe); i < stacks; i++)
        recipe.effect.Apply(EffectContextType.Building, ModelName, Id);
      for (var i = GetSacrificeStacks(recipe); i > stacks; i--)
        recipe.effect.Remove(EffectContextType.Building, ModelName, Id);
      state.sacrifices[recipe.Name] = stacks;
    }

    /// <summary>
    /// Its stacks burn the sacrifice's good for its time, as the effects lengthen it; it goes out
    /// when the storage lacks the goods.
    /// </summary>
    void BurnSacrifice(HearthSacrificeRecipe recipe)
    {
      var timeLeft = state.sacrificesTimeLeft[recipe.Name] = state.sacrificesTimeLeft.GetSafe(recipe.Name) - Time.deltaTime;
      if (timeLeft > 0f)
        return;

      var goods = recipe.good.ToGood() * GetSacrificeStacks(recipe);
      if (StorageService.GetAmount(goods.name) < goods.amount)
      {
        SetSacrificeStacks(recipe, 0);
        return;
      }

      StorageService.Remove(goods, ModelName, Id, StorageOperationType.HearthSacrifice);
      state.sacrificesTimeLeft[recipe.Name] = recipe.burningTime * EffectsService.GetHearthSacraficeRate();
    }

    void Refuel()
    {
      var fuel = GoodsService.Fuels.FirstOrDefault(f => StorageService.GetAmount(f.Name) > 0);
      if (fuel == null)
        return;

      StorageService.Remove(new Good(fuel.Name, 1), ModelName, Id, StorageOperationType.HearthFire);
      state.burningTimeLeft = Mathf.Min(model.maxBurningTime, EffectsService.GetBurningTime(fuel));
    }

    /// <summary>
    /// The villagers rest on the fields around it. Its sacrifices keep to the stacks that the effects allow.
    /// </summary>
    protected override void OnFinished()
    {
      foreach (var side in new[] { new Vector2Int(-1, 0), new Vector2Int(Size.x, 0), new Vector2Int(0, -1), new Vector2Int(0, Size.y) })
      {
        var hook = new GameObject("Resting").AddComponent<AnimationHook>();
        hook.type = AnimHookType.Resting;
        hook.transform.SetParent(transform);
        hook.transform.position = (Field + side).ToWorld() + Constants.V3FieldCenter;
      }
      ViewFactory.Add<VillagersPositioner>(gameObject);
      EffectsService.OnSacrificeStacksChanged.Subscribe(_ =>
      {
        foreach (var recipe in model.sacrificeRecipes)
          SetSacrificeStacks(recipe, GetSacrificeStacks(recipe));
      }).AddTo(this);
    }
  }
}
