/*
 * Shared hooked-effect state: the active entries, the entries queued for adding, and
 * name/context-id pairs queued for removal.
 */
using System.Collections.Generic;

namespace Rendania.Model.Effects {
  public class GameHookedEffectsState {
    public List<HookedEffectState> activeEffects = new();
    public List<HookedEffectState> toAdd = new();
    public List<KeyValuePair<string, int>> toRemove = new();
  }
}
