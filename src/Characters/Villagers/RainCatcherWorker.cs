/*
 * Runs a villager's work at a single rain catcher, one production cycle at a time: walk to the
 * building, start production, stay inside until the production reports finished, then finish it.
 * Progress is kept in a serializable state object holding the building id and the current phase,
 * so Restore can look the building up again and resume from the saved phase. Each step checks the
 * phase and skips work already done. If the cycle is cancelled, the building is told the
 * production broke and the cancellation is rethrown. Dispose cancels the running action, leaves
 * the building and unregisters the state.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine.Assertions;
using JsonConstructor = Newtonsoft.Json.JsonConstructorAttribute;

namespace Rendania.Characters.Villagers
{
    public class RainCatcherWorker : Role
    {
        private RainCatcherWorkerState state;
        private RainCatcher rainCatcher;

        protected override ActorRoleState State => state;

        public ProducingPhase Producing
        {
            get => state.producingPhase;
            private set => state.producingPhase = value;
        }

        /// <summary>
        /// Used for a fresh assignment. It joins the building before registering the state, so the
        /// registered state already carries the building id.
        /// </summary>
        public RainCatcherWorker(Villager villager, string profession, int rainCatcherId, int workplaceIndex)
            : base(villager)
        {
            state = new RainCatcherWorkerState(villager.Id, profession);
            JoinRainCatcher(BuildingsService.GetRainCatcher(rainCatcherId), workplaceIndex);
            StateService.Register(state);
        }

        /// <summary>
        /// Used when loading. The state is taken as it is, and the rainCatcher field stays null
        /// until Restore resolves it from state.rainCatcher.
        /// </summary>
        public RainCatcherWorker(Villager villager, RainCatcherWorkerState state)
            : base(villager)
        {
            this.state = state;
        }


        /// <summary>
        /// Keeps both the live reference and its Id in state, because only the Id is stored in the
        /// serialized state.
        /// </summary>
        private void JoinRainCatcher(RainCatcher rainCatcher, int workplaceIndex)
        {
            this.rainCatcher = rainCatcher;
            state.rainCatcher = rainCatcher.Id;
            rainCatcher.Join(workplaceIndex, villager);
        }

        /// <summary>
        /// Called only when the role is idle and carrying nothing, as the assertions check. If the
        /// building cannot start production, nothing happens and the worker stays idle. Forget runs
        /// the cycle without awaiting it.
        /// </summary>
        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(IsIdle());
                Assert.IsTrue(CarriedGood.IsNone());
            }

            if (rainCatcher.CanStartProduction())
            {
                ExecuteProducingGoods(rainCatcher.CreatePotentialProduction(villager)).Forget();
                return;
            }
        }

        public override void Restore()
        {
            base.Restore();

            rainCatcher = BuildingsService.GetRainCatcher(state.rainCatcher);

            // A saved phase of GoingToRainCatcher or Producing resumes the cycle. The production
            // already bound to this role's Id is fetched rather than a new one being created.
            if (Producing > ProducingPhase.None)
            {
                ExecuteProducingGoods(rainCatcher.GetProductionFor(Id)).Forget();
            }
        }


        private async UniTaskVoid ExecuteProducingGoods(RainCatcherProductionState production)
        {
            if (DebugModes.Assertions) Assert.IsNotNull(production, $"{this} has invalid production state");
            if (DebugModes.DeepLogs) LogInfo($"{this} is going to {rainCatcher} in order to produce {production}");

            // Both steps run in order. The catch reports the break to the building and then
            // rethrows, so callers still see the cancellation.
            try
            {
                await GoToRainCatcher(production);
                await Produce(production);
            }
            catch (OperationCanceledException)
            {
                rainCatcher.ProductionBreaked(production);
                throw;
            }
        }

        private async UniTask GoToRainCatcher(RainCatcherProductionState production)
        {
            // When restored in the Producing phase, the walk is skipped. PrepareForProduce then
            // skips StartProduction as well, so only the wait inside the building resumes.
            if (Producing > ProducingPhase.GoingToRainCatcher) return;

            try
            {
                // Asserted only on a fresh start. A restored GoingToRainCatcher phase skips this
                // check because its production already exists.
                if (Producing == ProducingPhase.None) Assert.IsTrue(rainCatcher.CanStartProduction(), $"Can't start any production!");

                // The phase is set before awaiting, so state saved during the walk records that
                // the worker is on its way.
                Producing = ProducingPhase.GoingToRainCatcher;
                await GoTo(rainCatcher, Token);
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked going to the {rainCatcher}");
                throw;
            }
        }

        private async UniTask Produce(RainCatcherProductionState production)
        {
            LogInfo($"{this} starting to produce in {rainCatcher}");

            try
            {
                PrepareForProduce(production);
                // Waits inside the building until the production reports finished. Only after that
                // is the production completed and the phase reset to None, which makes IsIdle
                // true.
                await GoInside(rainCatcher, production.IsProductionFinished, Token);
                rainCatcher.FinishProduction(production);
                Producing = ProducingPhase.None;

                if (DebugModes.DeepLogs) LogInfo($"{this} finished {production} at {rainCatcher}");
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked {production} at {rainCatcher}");
                throw;
            }
        }

        private void PrepareForProduce(RainCatcherProductionState production)
        {
            // Prevents StartProduction from being called twice for the same production when
            // resuming from the Producing phase.
            if (Producing >= ProducingPhase.Producing) return;

            rainCatcher.StartProduction(production);
            Producing = ProducingPhase.Producing;
        }

        protected override bool IsIdle()
            => Producing == ProducingPhase.None;

        /// <summary>
        /// The building is gone: the current action stops, the villager is released from the
        /// profession, and the stored id is cleared.
        /// </summary>
        public void ReactToRemovedRainCatcher()
        {
            StopCurrentAction();
            Release();
            state.rainCatcher = 0;
        }

        /// <summary>
        /// Resetting the phase to None makes the role idle again.
        /// </summary>
        public override void OnActionCancelled()
        {
            Producing = ProducingPhase.None;
        }

        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveFarm();
            StateService.Unregister(state);
        }

        private void LeaveFarm()
        {
            // Null-conditional because rainCatcher is unset until it has been joined or restored.
            rainCatcher?.Leave(villager);
            state.rainCatcher = 0;
        }


        public override string GetState() => JSON.ToJson(state);

        /// <summary>
        /// The order of these values matters: the code compares phases with &gt; and &gt;=, so they
        /// must stay in walk-then-produce order.
        /// </summary>
        public enum ProducingPhase
        {
            None,
            GoingToRainCatcher,
            Producing,
        }
    }


    /// <summary>
    /// The private parameterless constructor is the one Newtonsoft uses to deserialize. Fields
    /// absent from the JSON keep their initializers, so profession stays "Missing".
    /// </summary>
    [Serializable]
    public class RainCatcherWorkerState : ActorRoleState
    {
        public int rainCatcher;
        public RainCatcherWorker.ProducingPhase producingPhase;
        public string profession = "Missing";

        [JsonConstructor] RainCatcherWorkerState() : base() { }
        public RainCatcherWorkerState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }
    }
}
