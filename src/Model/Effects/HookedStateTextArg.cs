/*
 * Turns one configured source into a display string for hooked-effect texts. GetArg reads a live
 * HookedEffectState together with the effect model, while GetPreviewArg asks a preview provider
 * for values before any state exists. sourceIndex picks an entry in one of the model's arrays.
 * GetStateIndex picks the HookState and falls back to sourceIndex unless overrideStateIndex is
 * set. Results pass through FormatInt or FormatFloat, which apply the percentage, time and numeric
 * format options.
 */
using Rendania.Services;
using System;

namespace Rendania.Model.Effects {
  [Serializable]
  public class HookedStateTextArg : Serviceable {
    public HookedStateTextSource source;
    /// <summary>
    /// A standard numeric format string applied in the current culture; in an English culture, "n1"
    /// turns 1234.56 into 1,234.6.
    /// </summary>
    public string floatFormat = "n1";
    public int sourceIndex;
    public int stateIndex;
    /// <summary>
    /// When false, the state array is indexed with sourceIndex.
    /// </summary>
    public bool overrideStateIndex;
    public bool asPercentage;
    public bool asTime;

    public string GetArg(HookedEffectModel effect, HookedEffectState state) {
      switch (this.source) {
        case HookedStateTextSource.ProgressFloat:
          // Progress sources show the state's current counter without comparing it to the hook
          // target.
          return this.FormatFloat(state.hooks[this.GetStateIndex()].currentFloatAmount);
        case HookedStateTextSource.ProgressInt:
          return this.FormatInt(state.hooks[this.GetStateIndex()].currentAmount);
        // Reads the same field as ProgressFloat; only the configured indices and the state passed
        // in differ.
        case HookedStateTextSource.RemovalProgressFloat:
          return this.FormatFloat(state.hooks[this.GetStateIndex()].currentFloatAmount);
        case HookedStateTextSource.RemovalProgressInt:
          return this.FormatInt(state.hooks[this.GetStateIndex()].currentAmount);
        case HookedStateTextSource.RemovalProgressLeftFloat:
          // The remaining amount is clamped at zero: a removal target of 5 with a current value of
          // 7 gives Max(0, -2) = 0, and a target of 5 with a current value of 2 gives 3.
          return this.FormatFloat(UnityEngine.Mathf.Max(0f, effect.removalHooks[this.sourceIndex].GetFloatAmount() - state.hooks[this.GetStateIndex()].currentFloatAmount));
        case HookedStateTextSource.RemovalProgressLeftInt:
          return this.FormatInt(UnityEngine.Mathf.Max(0, effect.removalHooks[this.sourceIndex].GetIntAmount() - state.hooks[this.GetStateIndex()].currentAmount));
        case HookedStateTextSource.HookAmountFloat:
          return this.FormatFloat(effect.hooks[this.sourceIndex].GetFloatAmount());
        case HookedStateTextSource.HookAmountInt:
          return this.FormatInt(effect.hooks[this.sourceIndex].GetIntAmount());
        case HookedStateTextSource.TotalGainFloatFromInstant:
          // Total gain is the reward amount times the number of fires: an instant amount of 2
          // after 3 fires shows 6.
          return this.FormatFloat(effect.instantEffects[this.sourceIndex].GetFloatAmount() * state.hooks[this.GetStateIndex()].firedAmount);
        case HookedStateTextSource.TotalGainIntFromInstant:
          return this.FormatInt(effect.instantEffects[this.sourceIndex].GetIntAmount() * state.hooks[this.GetStateIndex()].firedAmount);
        case HookedStateTextSource.TotalGainFloatFromHooked:
          return this.FormatFloat(effect.hookedEffects[this.sourceIndex].GetFloatAmount() * state.hooks[this.GetStateIndex()].firedAmount);
        case HookedStateTextSource.TotalGainIntFromHooked:
          return this.FormatInt(effect.hookedEffects[this.sourceIndex].GetIntAmount() * state.hooks[this.GetStateIndex()].firedAmount);
      }
      // None, and any value without a case, ends up here.
      throw new NotImplementedException(this.source.ToString());
    }

    public string GetPreviewArg(HookedEffectModel effect, IHookedEffectsPreviewProvider provider) {
      switch (this.source) {
        case HookedStateTextSource.ProgressFloat:
          // Preview values come from the provider for each hook, before any state exists.
          return this.FormatFloat(provider.GetInitProgressFloat(effect.hooks[this.GetStateIndex()]));
        case HookedStateTextSource.ProgressInt:
          return this.FormatInt(provider.GetInitProgress(effect.hooks[this.GetStateIndex()]));
        case HookedStateTextSource.HookAmountFloat:
          // Here the hook is picked by GetStateIndex, which is the index that IValidable checks.
          return this.FormatFloat(effect.hooks[this.GetStateIndex()].GetFloatAmount());
        case HookedStateTextSource.HookAmountInt:
          return this.FormatInt(effect.hooks[this.GetStateIndex()].GetIntAmount());
        case HookedStateTextSource.TotalGainFloatFromInstant:
          return this.FormatFloat(effect.instantEffects[this.sourceIndex].GetFloatAmount() * provider.GetFiredAmountPreview(effect.hooks[this.GetStateIndex()]));
        case HookedStateTextSource.TotalGainIntFromInstant:
          return this.FormatInt(effect.instantEffects[this.sourceIndex].GetIntAmount() * provider.GetFiredAmountPreview(effect.hooks[this.GetStateIndex()]));
        case HookedStateTextSource.TotalGainFloatFromHooked:
          return this.FormatFloat(effect.hookedEffects[this.sourceIndex].GetFloatAmount() * provider.GetFiredAmountPreview(effect.hooks[this.GetStateIndex()]));
        case HookedStateTextSource.TotalGainIntFromHooked:
          return this.FormatInt(effect.hookedEffects[this.sourceIndex].GetIntAmount() * provider.GetFiredAmountPreview(effect.hooks[this.GetStateIndex()]));
      }
      // Removal sources and None have no preview case and throw.
      throw new NotImplementedException(this.source.ToString());
    }

    int GetStateIndex() {
      // Example: with overrideStateIndex false, sourceIndex 1 and stateIndex 0, this returns 1.
      return this.overrideStateIndex ? this.stateIndex : this.sourceIndex;
    }

    string FormatInt(int value) {
      // Integer percentages show a minus sign but no plus sign.
      return this.asPercentage ? this.GetPercentage(value, false, true) : value.ToString();
    }

    string FormatFloat(float value) {
      if (this.asPercentage) {
        // Percentage takes precedence over asTime. The float is first converted by RoundToPerc and
        // then shown with both signs.
        return this.GetPercentage(value.RoundToPerc(), true, true);
      }
      return this.asTime ? this.GetTime(value) : value.ToString(this.floatFormat);
    }

    bool WillFormatFloat() {
      // True only for float sources that end up with floatFormat or time formatting rather than a
      // percentage.
      return this.HasFloatSource() && !this.asPercentage;
    }

    bool HasFloatSource() {
      return this.source == HookedStateTextSource.HookAmountFloat
        || this.source == HookedStateTextSource.RemovalProgressLeftFloat
        || this.source == HookedStateTextSource.ProgressFloat
        || this.source == HookedStateTextSource.RemovalProgressFloat
        || this.source == HookedStateTextSource.TotalGainFloatFromHooked
        || this.source == HookedStateTextSource.TotalGainFloatFromInstant;
    }

    public string GetPercentage(int value, bool showPlus, bool showMinus) {
      // Without a MainController instance, only the percent sign is returned, not the value.
      return Rendania.Controller.MainController.Instance == null
        ? "%"
        : TextsService.GetPercentage(value, showPlus, showMinus);
    }

    public string GetTime(float value) {
      // Without a MainController instance, the float's own ToString with this pattern is used
      // instead of the timer service.
      return Rendania.Controller.MainController.Instance == null
        ? value.ToString("mm\\:ss")
        : RichTextService.GetMinSecTimer(value);
    }

    /// <summary>
    /// Unity stores enum fields by their integer value, so these explicit numbers tie saved data to
    /// each source; renumbering would change what existing data means.
    /// </summary>
    public enum HookedStateTextSource {
      None,
      ProgressFloat = 10,
      ProgressInt = 20,
      RemovalProgressFloat = 25,
      RemovalProgressInt = 26,
      RemovalProgressLeftFloat = 27,
      RemovalProgressLeftInt = 28,
      HookAmountFloat = 30,
      HookAmountInt = 40,
      TotalGainFloatFromInstant = 50,
      TotalGainIntFromInstant = 60,
      TotalGainFloatFromHooked = 70,
      TotalGainIntFromHooked = 80,
    }
  }
}
