using System.Collections.Generic;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A relic of the forest. Once its investigation starts, its scouts bring the goods it asks for and
  /// work on it for its working time; then they carry its rewards to the storage.
  /// </summary>
  public class Relic : ProductionBuilding
  {
    public RelicModel model;
    public RelicState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    public override ProductionBuildingState ProductionState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (RelicModel)model;
      this.state = (RelicState)state;
      base.SetUp(model, state);
    }

    /// <summary>
    /// No decision taken yet counts as the first.
    /// </summary>
    public int GetSafeDecisionIndex() => Mathf.Max(0, state.decisionIndex);

    public IEnumerable<GoodsSet> GetRequriedGoods() => model.requiredGoods;

    /// <summary>
    /// The first good of each set, as no other was picked.
    /// </summary>
    public GoodRef GetCurrentDecisionPickedGoodFor(GoodsSet set) => set.goods[0];

    /// <summary>
    /// Its first scout starts the investigation.
    /// </summary>
    public override void Join(int workplace, Villager villager)
    {
      base.Join(workplace, villager);
      if (state.investigationStarted)
        return;

      state.investigationStarted = true;
      state.deliveredGoods.SetLimits(GetRequriedGoods().Select(s => GetCurrentDecisionPickedGoodFor(s).ToGood()));
    }

    public bool IsInvestigationStarted() => state.investigationStarted;

    public void DeliverRelicGood(Good good) => Deliver(good);

    public bool CanStartWorking() => IsInvestigationStarted() && !state.investigationFinished && AllGoodsDelivered();

    public AnimHookType GetWorkersAnimType() => AnimHookType.Construction;

    public string GetWorkersAnimFlag() => model.workersAnimFlag;

    public bool AnyRewardsToDeliver() => state.rewards.CountAll() > 0;

    /// <summary>
    /// The scouts at work move the investigation on; each shortens the working time. A worked relic
    /// gives its rewards again with the effects' chance.
    /// </summary>
    protected override void OnUpdate()
    {
      if (!CanStartWorking() || state.villagersInside <= 0)
        return;

      state.workProgress += state.villagersInside * Time.deltaTime / EffectsService.GetRelicWorkingTime(model.workTime, this);
      if (state.workProgress < 1f)
        return;

      state.investigationFinished = true;
      var times = RNG.Roll(EffectsService.GetRelicExtraRewardsChance(this)) ? 2 : 1;
      foreach (var reward in model.rewards)
        state.rewards.Add(reward.ToGood() * times);
      Log.Info($"[Relic] {this} resolved");
      GameBlackboardService.OnRelicResolved.OnNext(this);
    }
  }
}
