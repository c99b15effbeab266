/*
 * Hook on reputation gained from one source, or from any source by default, with a float amount.
 * It is hidden from drawing when its source is Resolve and reputation from resolve is blocked.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects {
  public class ReputationGainedHook : HookLogic {
    public ReputationChangeSource source;
    [Range(0.1f, 10f)]
    public float amount = 1f;
    public bool anySource = true;

    public override HookLogicType Type => HookLogicType.ReputationGained;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.amount);
    protected override string GetDescriptionInfo => $"{{0}} - amount";

    public override bool HasImpactOn(BuildingModel building) {
      return false;
    }

    public override bool CanBeDrawn() {
      // Example: source Resolve with blocking on gives false; any other source gives true
      // regardless of blocking.
      return this.source != ReputationChangeSource.Resolve || !EffectsService.IsReputationFromResolveBlocked();
    }

    public override string GetAmountText() {
      return this.amount.ToString();
    }

    public override float GetFloatAmount() {
      return this.amount;
    }
  }
}
