using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// A monitor as the hooked effects service reaches it, whatever hook type it counts.
/// </summary>
public interface IHookMonitor : IHookedEffectsPreviewProvider {
	void Add(HookState state, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState);
	void Remove(HookedEffectState effectState);
	void Dispose();
}
}
