/*
 * Serves as the base for every hook tracker: it holds the hook's state, model and effect, and
 * turns Fire and Revert into calls on an executor chosen once from effectState.isRemovalHook.
 * Apply executors forward firings and reverts to the effect model. Removal executors remove the
 * effect when fired and ignore reverts. Subclasses adjust the hookState counters and call Fire or
 * Revert, while monitors put their subscriptions into handle. Remove disposes those subscriptions
 * and then lets the executor undo earlier firings.
 */
using Rendania.Model.Effects;
using Rendania.Services;
using UniRx;

namespace Rendania.Controller.Effects {
public abstract class HookTracker<T> : Serviceable where T : HookLogic {
	public HookState hookState;
	public T model;
	public HookedEffectModel effectModel;
	public HookedEffectState effectState;
	
	/// <summary>
	/// Decides what a firing, a revert or the tracker's removal does to the effect.
	/// </summary>
	public abstract class HookExecutor {
		public HookState hookState;
		protected readonly HookLogic model;
		protected readonly HookedEffectModel effectModel;
		protected readonly HookedEffectState effectState;


		public abstract void OnHookFired(EffectContextType contextType, string contextModel, int contextId);
		public abstract void OnHookReverted(EffectContextType contextType, string contextModel, int contextId); 
		public abstract void OnRemoval();



		protected HookExecutor(HookState hookState, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState) {
			this.hookState = hookState;
			this.model = model;
			this.effectModel = effectModel;
			this.effectState = effectState;
		}
	}
	
	public class ApplyExecutor : HookExecutor {

		public ApplyExecutor(HookState hookState, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		}

		public override void OnHookFired(EffectContextType contextType, string contextModel, int contextId) {
			effectModel.OnHookFired(contextType, contextModel, contextId);
		}

		public override void OnHookReverted(EffectContextType contextType, string contextModel, int contextId) {
			effectModel.OnHookReverted(contextType, contextModel, contextId);
		}

		public override void OnRemoval() {
			// Firings are undone only when the hook started from the current value or the effect
			// asks to be cleared on removal. Otherwise they stay applied.
			if (model.startWithCurrentValue || effectModel.clearEffectsOnRemove) {
				RevertAll();
			}
		}

		void RevertAll() {
			// Reverts once per recorded firing, always with the effect state's context, then
			// zeroes the count so a second call does nothing.
			for (int i = 0; i < hookState.firedAmount; i++) {
				effectModel.OnHookReverted(effectState.contextType, effectState.contextModel, effectState.contextId);
			}

			hookState.firedAmount = 0;
		}
	}
	
	public class RemovalExecutor : HookExecutor {

		public RemovalExecutor(HookState hookState, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState) : base(hookState, model, effectModel, effectState) {
		}

		/// <summary>
		/// A removal hook's firing removes the effect in the given context instead of applying it.
		/// </summary>
		public override void OnHookFired(EffectContextType contextType, string contextModel, int contextId) {
			effectModel.Remove(contextType, contextModel, contextId);
		}

		public override void OnHookReverted(EffectContextType contextType, string contextModel, int contextId) {
			
		}

		public override void OnRemoval() {
			
		}
	}
	
	readonly HookExecutor executor;
	
	/// <summary>
	/// Monitors add their subscriptions here, and Dispose ends them all at once.
	/// </summary>
	public CompositeDisposable handle = new();

	public HookTracker(HookState hookState, T model, HookedEffectModel effectModel, HookedEffectState effectState) {
		this.hookState = hookState;
		this.model = model;
		this.effectModel = effectModel;
		this.effectState = effectState;
		// Created last, after the fields the executor receives have been assigned; created
		// earlier, it would be given unset values.
		this.executor = CreateExecutor(effectState);
	}

	HookExecutor CreateExecutor(HookedEffectState effectState) {
		return effectState.isRemovalHook
			? new RemovalExecutor(hookState, model, effectModel, effectState)
			: new ApplyExecutor(hookState, model, effectModel, effectState);
	}

	public void Fire() {
		Fire(effectState.contextType, effectState.contextModel, effectState.contextId);
	}

	protected void Fire(EffectContextType contextType, string contextModel, int contextId) {
		executor.OnHookFired(contextType, contextModel, contextId);
		// firedAmount sets how many reverts RevertAll issues, and lastFireTime feeds IsOnCooldown.
		hookState.firedAmount++;
		hookState.lastFireTime = GameTime;
	}

	public void Revert() {
		executor.OnHookReverted(effectState.contextType, effectState.contextModel, effectState.contextId);
		// Revert lowers firedAmount but leaves lastFireTime as it was.
		hookState.firedAmount--;
	}

	public void Dispose() {
		handle.Dispose();
	}

	public void Remove() {
		// Subscriptions end before the executor reverts, so no update can fire again after removal
		// starts.
		Dispose();
		executor.OnRemoval();
	}

	protected bool IsOnCooldown(float cooldown) {
		// For example, with the last firing at 100 and a cooldown of 5, the hook is on cooldown at
		// 103 and free from 105 onward.
		return GameTime < hookState.lastFireTime + cooldown;
	}
}
}
