/*
 * Resolves one placeholder of a hooked effect's text. source picks the effect's hooks, instant
 * effects or hooked effects. sourceIndex picks one entry there, and type picks which of its texts
 * is returned. sourceIndex must be valid for the chosen collection.
 */
using System;

namespace Rendania.Model.Effects.Hooked {
  /// <summary>
  /// One placeholder value of a hooked effect's text, read from one of its hooks or nested effects.
  /// </summary>
  [Serializable]
  public class HookedTextArg : Serviceable {
    public HookedTextSource source;
    public int sourceIndex;
    public TextArgType type;

    public string GetArg(HookedEffectModel effect) {
      if (this.source == HookedTextSource.Hook) {
        var hook = effect.hooks[this.sourceIndex];
        // For a hook, any type but Description yields the amount text.
        return this.type == TextArgType.Description ? hook.Description : hook.GetAmountText();
      }

      // Any source other than Hook or InstantEffect falls through to hookedEffects.
      var nested = this.source == HookedTextSource.InstantEffect
        ? effect.instantEffects[this.sourceIndex]
        : effect.hookedEffects[this.sourceIndex];

      return this.type switch {
        TextArgType.Amount => nested.GetAmountText(),
        TextArgType.Description => nested.Description,
        TextArgType.RawAmount => nested.GetRawAmountText(),
        _ => nested.GetDescriptionArgument(this.type - TextArgType.NestedArg0)
      };
    }

    public enum HookedTextSource {
      Hook,
      InstantEffect,
      HookedEffect
    }
  }
}
