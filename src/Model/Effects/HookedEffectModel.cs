/*
 * Effect asset that pairs hook conditions with rewards. Applying it resolves the nested context
 * and runs the instant effects at once. With fireAndRemove it then removes itself again. It queues
 * one HookedEffectState into the shared toAdd list, plus a second state flagged as removal when
 * removal hooks are enabled and fireAndRemove is off. Removing it reverts the instant effects and
 * queues its name and context id into toRemove. OnHookFired and OnHookReverted apply or remove
 * every hooked effect, and the text methods build descriptions, state previews and tooltip
 * footnotes from the configured argument arrays.
 */
using Rendania.Buildings;
using Rendania.Model.Effects.Hooked;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Model.Effects {
  [CreateAssetMenu(menuName = "Rendania/Effects/Hooked Effect", order = -1)]
  public class HookedEffectModel : EffectModel, IValidable {

    protected const string CategoryRemoval = "Removal";

    /// <summary>
    /// Each entry yields one description argument, in array order; GetDescriptionArgument reads
    /// them by index.
    /// </summary>
    [SerializeField] HookedTextArg[] dynamicDescriptionArgs;

    [Header("Retroactive Preview")]
    [SerializeField] bool hasRetroactivePreview;
    public LocaText retroactivePreviewText;
    /// <summary>
    /// These are evaluated against the blackboard preview provider rather than a live state, and
    /// IValidable checks their hook indices.
    /// </summary>
    [SerializeField] HookedStateTextArg[] retroactivePreviewArgs;

    [Header("Dynamic State Preview")]
    public bool hasDynamicStatePreview;
    public LocaText dynamicPreviewText;
    /// <summary>
    /// Arguments for GetDynamicStatePreview, evaluated against a live HookedEffectState.
    /// </summary>
    [SerializeField] HookedStateTextArg[] statePreviewArgs;

    [Space]
    public HookLogic[] hooks;

    [Space]
    public EffectModel[] hookedEffects;

    [Space]
    public EffectModel[] instantEffects;

    [Tooltip("Should all hooked effects be cleared once this effect is removed?")]
    public bool clearEffectsOnRemove;
    [Tooltip("Should this effect be applied once with initial value and imieditly reverted?")]
    public bool fireAndRemove;
    [Header("Amount")]
    public bool hasNestedAmount;
    public string amountText;
    public HookedTextArg nestedAmount;

    [Header("Perks Display")]
    public bool showHookedRewardsAsPerks;
    public bool showInstantRewardsAsPerks;

    public bool hasRemovalHooks;
    /// <summary>
    /// Read by the RemovalProgressLeft text sources, which index it with sourceIndex.
    /// </summary>
    [AllowedNull] public HookLogic[] removalHooks;

    [Header("Removal Dynamic State Preview")]
    public bool hasRemovalDynamicStatePreview;
    public LocaText removalDynamicPreviewText;
    [SerializeField] HookedStateTextArg[] removalStatePreviewArgs;

    public override bool IsPerk => true;
    protected override string FormatedDescription => TryFormatDescription();
    protected override string GetDescriptionInfo => $"{this.dynamicDescriptionArgs.Length} parameters will be taken from Dynamic Description Args";
    bool AreHooksEmpty => this.hooks == null || this.hooks.Length == 0;
    /// <summary>
    /// True when hooked effects exist but there are no hooks to trigger them.
    /// </summary>
    bool HookedEffectsWontFire => this.AreHooksEmpty && this.hookedEffects?.Length > 0;
    /// <summary>
    /// Example: empty hooks, an empty hookedEffects array and one instant effect give true. A null
    /// hookedEffects gives false, because null == 0 is false.
    /// </summary>
    bool AreHooksUseless => this.AreHooksEmpty && this.hookedEffects?.Length == 0 && this.instantEffects?.Length > 0;
    /// <summary>
    /// Flags the combination in which CreateRemovalHookState never queues a removal state.
    /// </summary>
    bool AreRemovalHooksUseless => this.hasRemovalHooks && this.fireAndRemove;

    string TryFormatDescription() {
      var key = this.description.key;
      var args = this.CreateDynamicArgs();
      return this.GetText(key, args);
    }

    string[] CreateDynamicArgs() {
      return Array.ConvertAll(this.dynamicDescriptionArgs, d => d.GetArg(this));
    }

    protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) {
      // The model is resolved before the type is overwritten, so GetNestedContextModel still
      // receives the incoming context type. Swapping these two lines would pass the nested type
      // instead.
      contextModel = GetNestedContextModel(contextType, contextModel);
      contextType = GetNestedContextType(contextType);
      // Instant effects run before a possible fire-and-remove, so they are already applied when
      // Remove is called. The hook state is still queued afterwards.
      ApplyInstantEffects(contextType, contextModel, contextId);
      CheckForFireAndRemove(contextType, contextModel, contextId);
      CreateHookState(contextType, contextModel, contextId);
      CreateRemovalHookState(contextType, contextModel, contextId);
    }

    void CheckForFireAndRemove(EffectContextType contextType, string contextModel, int contextId) {
      if (this.fireAndRemove) {
        this.Remove(contextType, contextModel, contextId);
      }
    }

    void CreateHookState(EffectContextType contextType, string contextModel, int contextId) {
      // States go into the toAdd queue rather than directly into activeEffects. CreateState leaves
      // their hooks array null.
      SO.StateService.HookedEffects.toAdd.Add(CreateState(contextType, contextModel, contextId, false));
    }

    void CreateRemovalHookState(EffectContextType contextType, string contextModel, int contextId) {
      // Removal hooks get their own state, marked isRemovalHook, except when the effect removes
      // itself on apply.
      if (this.hasRemovalHooks && !this.fireAndRemove) {
        SO.StateService.HookedEffects.toAdd.Add(CreateState(contextType, contextModel, contextId, true));
      }
    }

    void ApplyInstantEffects(EffectContextType contextType, string contextModel, int contextId) {
      foreach (var instant in this.instantEffects) {
        // The perks flag decides between applying each effect as a perk and consuming it as a
        // non-perk. OnHookFired uses the same switch with showHookedRewardsAsPerks.
        if (this.showInstantRewardsAsPerks) {
          instant.Apply(contextType, contextModel, contextId);
        } else {
          instant.ConsumeAsNonPerk(contextType, contextModel, contextId);
        }
      }
    }

    HookedEffectState CreateState(EffectContextType contextType, string contextModel, int contextId, bool isRemoval) {
      return new HookedEffectState {
        isRemovalHook = isRemoval,
        model = this.Name,
        contextType = contextType,
        contextModel = contextModel,
        contextId = contextId
      };
    }

    protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) {
      foreach (var instant in this.instantEffects) {
        instant.Remove(contextType, contextModel, contextId);
      }
      // The key holds only the model name and the context id, so the normal and removal states of
      // one application share it.
      SO.StateService.HookedEffects.toRemove.Add(new(this.Name, contextId));
    }

    public void OnHookFired(EffectContextType contextType, string contextModel, int contextId) {
      // Each call applies every hooked effect once, so three fires apply each of them three times.
      foreach (var perk in this.hookedEffects) {
        if (this.showHookedRewardsAsPerks) {
          perk.Apply(contextType, contextModel, contextId);
        } else {
          perk.ConsumeAsNonPerk(contextType, contextModel, contextId);
        }
      }
    }

    public void OnHookReverted(EffectContextType contextType, string contextModel, int contextId) {
      // Hooked effects are always reverted through Remove, with no perk switch.
      foreach (var perk in this.hookedEffects) {
        perk.Remove(contextType, contextModel, contextId);
      }
    }

    public override string GetAmountText() {
      return this.hasNestedAmount ? this.nestedAmount.GetArg(this) : this.amountText;
    }

    protected override Sprite GetDefaultIcon() => this.overrideIcon;

    protected override Color GetTypeColor() => this.GetDefaultColor();

    public override bool HasImpactOn(BuildingModel building) {
      // An effect that lists itself would make the HasImpactOn calls below recurse without end;
      // these assertions catch that case when assertions are enabled.
      if (DebugModes.Assertions) {
        Assert.IsFalse(this.instantEffects.Any(r => r == this), $"{this} has itself in instant effects!");
        Assert.IsFalse(this.hookedEffects.Any(r => r == this), $"{this} has itself in hooked effects!");
      }
      // Checks instant effects, then hooked effects, then the hooks themselves, and returns on the
      // first match.
      if (this.instantEffects.Any(r => r.HasImpactOn(building))) return true;
      if (this.hookedEffects.Any(r => r.HasImpactOn(building))) return true;
      return this.hooks.Any(r => r.HasImpactOn(building));
    }

    public override bool CanBeDrawn() {
      // Hooked effects are not consulted here; only the base check, the instant effects and the
      // hooks decide.
      if (!base.CanBeDrawn()) {
        return false;
      }
      foreach (var reward in this.instantEffects) {
        if (!reward.CanBeDrawn()) {
          return false;
        }
      }
      foreach (var hook in this.hooks) {
        if (!hook.CanBeDrawn()) {
          return false;
        }
      }
      return true;
    }

    public string GetDynamicStatePreview(HookedEffectState state) {
      var key = this.dynamicPreviewText.key;
      var args = this.CreateStatePreviewDynamicArgs(this.statePreviewArgs, state);
      return this.GetText(key, args);
    }

    public string GetRemovalDynamicStatePreview(HookedEffectState state) {
      var key = this.removalDynamicPreviewText.key;
      var args = this.CreateStatePreviewDynamicArgs(this.removalStatePreviewArgs, state);
      return this.GetText(key, args);
    }

    string[] CreateStatePreviewDynamicArgs(HookedStateTextArg[] args, HookedEffectState state) {
      // Each argument reads the state through its own source and indices, in array order.
      return Array.ConvertAll(args, d => d.GetArg(this, state));
    }

    public override string GetDescriptionArgument(int index) {
      if (DebugModes.Assertions) {
        // When assertions are disabled, an invalid index throws IndexOutOfRangeException from the
        // array access below.
        Assert.IsTrue(this.dynamicDescriptionArgs.HasIndex(index), $"{this} has no dynamic description argument on index {index}!");
      }
      return this.dynamicDescriptionArgs[index].GetArg(this);
    }

    public override string GetTooltipFootnote() {
      // Null means no footnote. A failure below logs the error and returns an empty string
      // instead.
      if (!this.IsGameActive || !this.hasRetroactivePreview) {
        return null;
      }
      try {
        var key = this.retroactivePreviewText.key;
        var args = this.CreateRetrospectivePreviewDynamicArgs();
        return this.GetText(key, args);
      } catch (Exception e) {
        Log.Error($"Can't create retrospective preview for {this.Name}!");
        Log.Exception(e);
        return string.Empty;
      }
    }

    string[] CreateRetrospectivePreviewDynamicArgs() {
      // All arguments use the preview provider held on the game blackboard instead of a live
      // state.
      return Array.ConvertAll(this.retroactivePreviewArgs, d => d.GetPreviewArg(this, SO.GameBlackboardService.HookedEffectsPreviewProvider.Value));
    }

    List<string> IValidable.GetProblems() {
      var r = new List<string>();
      if (this.hasRetroactivePreview) {
        // Example: an argument with source HookAmountInt, sourceIndex 2 and no override, checked
        // against two hooks, reports a problem because index 2 is outside hooks.
        for (int i = 0; i < this.retroactivePreviewArgs.Length; i++) {
          if (this.IsHookedSource(this.retroactivePreviewArgs[i].source) && !this.hooks.HasIndex(this.GetEffectiveIndex(this.retroactivePreviewArgs[i]))) {
            r.Add($"Source index state out of bounds! You probbably need to use: overrideStateIndex");
          }
        }
      }
      return r;
    }

    int GetEffectiveIndex(HookedStateTextArg arg) {
      // Mirrors HookedStateTextArg.GetStateIndex, so validation checks the same index that the
      // preview reads.
      return arg.overrideStateIndex ? arg.stateIndex : arg.sourceIndex;
    }

    bool IsHookedSource(HookedStateTextArg.HookedStateTextSource source) {
      // Only these four sources count as hook-indexed for validation; every other source passes
      // unchecked.
      switch (source) {
        case HookedStateTextArg.HookedStateTextSource.HookAmountFloat:
        case HookedStateTextArg.HookedStateTextSource.HookAmountInt:
        case HookedStateTextArg.HookedStateTextSource.TotalGainFloatFromHooked:
        case HookedStateTextArg.HookedStateTextSource.TotalGainIntFromHooked:
          return true;
        default:
          return false;
      }
    }
  }
}
