/*
 * Runtime record of one applied hooked effect, or of its removal part, keyed by model name and
 * context. It holds per-hook HookState entries that text arguments read by index.
 */
using UnityEngine;

namespace Rendania.Model.Effects {
  public class HookedEffectState {
    public bool isRemovalHook = false;
    public string model;
    public EffectContextType contextType;
    public string contextModel;
    public int contextId;
    public HookState[] hooks;
  }
}
