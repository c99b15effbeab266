/*
 * Keeps the hooked effects held in the game's hooked-effects state in step with a table of
 * monitors, one per HookLogicType. On loading, it makes itself the preview provider on the game
 * blackboard and hands StartTracking to a loading callback. Only after that callback runs does the
 * per-frame Update begin. The toAdd and toRemove queues in the state are the only way effects
 * enter or leave activeEffects here, and Track and Untrack keep the monitors matching that list.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Controller.Effects;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Services
{
    // Runs the hooked effects of the game: each frame it takes the states that the effects queued, gives
    // every hook a tracker from the monitor of its type, and drops the trackers of the effects removed
    public class HookedEffectsService : GameService, IHookedEffectsPreviewProvider
    {
        /// <summary>
        /// The indexer lookups below throw KeyNotFoundException for a hook type missing from this
        /// table, so every HookLogicType that a model uses needs an entry. One monitor instance
        /// serves all effects of its type.
        /// </summary>
        readonly Dictionary<HookLogicType, IHookMonitor> monitors = new Dictionary<HookLogicType, IHookMonitor>
        {
            { HookLogicType.GameTimePassed, new GameTimePassedMonitor() },
            { HookLogicType.GladeDiscovered, new GladeDiscoveredMonitor() },
            { HookLogicType.GoodProduced, new GoodProducedMonitor() },
            { HookLogicType.GoodProducedByList, new GoodProducedByListMonitor() },
            { HookLogicType.GoodProducedByCategory, new GoodProducedByCategoryMonitor() },
            { HookLogicType.ReputationGained, new ReputationGainedMonitor() },
            { HookLogicType.ReputationPenaltyGained, new ReputationPenaltyGainedMonitor() },
            { HookLogicType.ReputationPointGained, new ReputationPointGainedMonitor() },
            { HookLogicType.SeasonChange, new SeasonChangeMonitor() },
            { HookLogicType.SeasonsAmount, new SeasonsAmountMonitor() },
            { HookLogicType.VillagerDeath, new VillagerDeathMonitor() },
            { HookLogicType.YearChange, new YearChangeMonitor() },
            { HookLogicType.ActiveTradeRoutes, new ActiveTradeRoutesMonitor() },
            { HookLogicType.BuildingsWithBlightLevel, new BuildingsWithBlightLevelMonitor() },
            { HookLogicType.CystRemoved, new CystsRemovedMonitor() },
            { HookLogicType.CystsAmount, new CystsAmountMonitor() },
            { HookLogicType.DepositChargeUsed, new DepositChargeUsedMonitor() },
            { HookLogicType.ExpectedRawCorruption, new ExpectedRawCorruptionHooksMonitor() },
            { HookLogicType.DepositDepleted, new DepositDepletedMonitor() },
            { HookLogicType.EnginesAmount, new EnginesAmountHooksMonitor() },
            { HookLogicType.ExpectedCorruption, new ExpectedCorruptionHooksMonitor() }
        };

        GameHookedEffectsState State => StateService.HookedEffects;

        protected override IService[] GetDependencies() => new IService[] { StateService, GameBlackboardService };

        protected override UniTask OnLoading()
        {
            // Once this is set, the three preview queries can reach the monitors, because they
            // only read this table and never the state.
            GameBlackboardService.HookedEffectsPreviewProvider.Value = this;
            GameServices.AddLoadingCallback( StartTracking );
            return base.OnLoading();
        }

        /// <summary>
        /// The hooks of a loaded game go on from their saved progress.
        /// </summary>
        void StartTracking()
        {
            // Saved effects are tracked before the per-frame subscription exists, so the first
            // Update only deals with queued changes. Track reuses each saved state's hooks array,
            // which carries its progress forward.
            State.activeEffects.ForEach( Track );
            RXService.EveryUpdate().Subscribe( _ => Update() ).AddTo( destroyDisposables );
        }

        /// <summary>
        /// New hooks start first, so an effect applied and removed at once fires for the current value
        /// before it goes.
        /// </summary>
        void Update()
        {
            // Each queue is drained from the front, so effects start in the order they were
            // queued. The loop rechecks Count, so an entry queued during the drain is also handled
            // in this pass.
            while ( State.toAdd.Count > 0 )
            {
                var added = State.toAdd[0];
                State.toAdd.RemoveAt( 0 );
                State.activeEffects.Add( added );
                Track( added );
            }

            while ( State.toRemove.Count > 0 )
            {
                var removed = State.toRemove[0];
                State.toRemove.RemoveAt( 0 );
                // Key is the effect model and Value the context id. Every active state matching
                // both is untracked, so duplicates in one context all go at once, and a removal
                // with no match does nothing. FindAll returns a new list, which lets Untrack
                // remove from activeEffects inside the loop.
                foreach ( var state in State.activeEffects.FindAll( e => e.model == removed.Key && e.contextId == removed.Value ) )
                    Untrack( state );
            }
        }

        void Track( HookedEffectState state )
        {
            var model = (HookedEffectModel)Settings.GetEffect( state.model );
            var hooks = state.isRemovalHook ? model.removalHooks : model.hooks;
            // The ??= keeps an existing array, so a saved state resumes its progress. A new state
            // gets one fresh HookState per hook, in the same order, and the loop below pairs them
            // by that index.
            state.hooks ??= hooks.Select( h => new HookState { type = h.Type } ).ToArray();
            for ( int i = 0; i < hooks.Length; i++ )
                monitors[hooks[i].Type].Add( state.hooks[i], hooks[i], model, state );
        }

        void Untrack( HookedEffectState state )
        {
            State.activeEffects.Remove( state );
            // Every monitor gets the state, whether or not it tracks one of that state's hooks.
            foreach ( var monitor in monitors.Values )
                monitor.Remove( state );
        }

        public float GetInitProgressFloat( HookLogic hook ) => monitors[hook.Type].GetInitProgressFloat( hook );

        public int GetInitProgress( HookLogic hook ) => monitors[hook.Type].GetInitProgress( hook );

        public int GetFiredAmountPreview( HookLogic hook ) => monitors[hook.Type].GetFiredAmountPreview( hook );

        public override void OnDestroy()
        {
            foreach ( var monitor in monitors.Values )
                monitor.Dispose();
            base.OnDestroy();
        }
    }
}
