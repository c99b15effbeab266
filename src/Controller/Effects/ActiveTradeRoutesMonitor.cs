/*
 * Connects each active-trade-routes hook to a tracker that polls
 * TradeRoutesService.CountActiveRoutes on a recurring RXService interval. CreateTracker builds the
 * tracker and InitValue pushes the current count into it. The subscription goes into the tracker's
 * handle, so disposing the tracker stops the polling.
 */
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
public class ActiveTradeRoutesMonitor : HookMonitor<ActiveTradeRoutesHook, ActiveTradeRoutesTracker> {

	protected override void AddHandle(ActiveTradeRoutesTracker tracker) {
		tracker.handle.Add(RXService.Interval(1, true).Subscribe(_ => tracker.OnUpdate()));
	}

	protected override ActiveTradeRoutesTracker CreateTracker(
		HookState state,
		ActiveTradeRoutesHook model,
		HookedEffectModel effectModel,
		HookedEffectState effectState
	) {
		return new ActiveTradeRoutesTracker(state, model, effectModel, effectState);
	}

	protected override void InitValue(ActiveTradeRoutesTracker tracker) {
		tracker.SetAmount(GetInitValueFor(tracker.model));
	}

	protected override int GetInitValueFor(ActiveTradeRoutesHook model) {
		return TradeRoutesService.CountActiveRoutes();
	}

	/// <summary>
	/// Progress toward the next firing. For example, 7 active routes with amount 3 gives 7 % 3 = 1,
	/// and the fired preview gives 7 / 3 = 2.
	/// </summary>
	protected override int GetInitProgressFor(ActiveTradeRoutesHook model) {
		return GetInitValueFor(model) % model.amount;
	}

	protected override int GetFiredAmountPreviewFor(ActiveTradeRoutesHook model) {
		return GetInitValueFor(model) / model.amount;
	}
}
}
