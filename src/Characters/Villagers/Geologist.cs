/*
 * Binds a villager to one extractor and runs its production cycle: walk to the extractor, stay
 * inside until the production state reports finished, then hand the result back to the extractor.
 * Progress is kept as a phase in GeologistState, which is registered with StateService and
 * serialized by GetState, so Restore can resume mid-task and each step skips itself once the
 * stored phase is past it. The first constructor creates fresh state, joins the extractor and
 * registers the state. The second takes loaded state and leaves the extractor reference empty
 * until Restore looks it up by id. On cancellation the phase returns to None and the extractor is
 * told the production broke.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Services;
using JetBrains.Annotations;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers
{
    public class Geologist : Role
    {
        public Geologist(Villager villager, string profession, int extractorId, int workplaceIndex) : base(villager)
        {
            state = new GeologistState(villager.Id, profession);
            JoinExtractor(BuildingsService.GetExtractor(extractorId), workplaceIndex);
            StateService.Register(state);
        }

        public Geologist(Villager villager, GeologistState state) : base(villager)
        {
            this.state = state;
        }


        protected override ActorRoleState State => state;
        public ProducingPhase Producing
        {
            // Backed by the state's maintainingPhase field so the phase survives save and load.
            get => state.maintainingPhase;
            private set => state.maintainingPhase = value;
        }


        private GeologistState state;
        private Extractor extractor;
        
        
        /// <summary>
        /// Keeps both the live reference, which every step uses, and the id, which is all that is
        /// saved and what Restore uses to find the extractor again.
        /// </summary>
        private void JoinExtractor(Extractor extractor, int workplaceIndex)
        {
            this.extractor = extractor;

            state.extractor = extractor.Id;
            extractor.Join(workplaceIndex, villager);
        }
        
        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsNotNull(extractor);
                Assert.IsTrue(state.extractor > 0);
            }

            // Nothing starts unless the extractor allows it, so the phase stays None and IsIdle
            // stays true.
            if (extractor.CanStartProduction())
                ExecuteProducingGoods(extractor.CreatePotentialProduction(villager)).Forget();
        }


        public override void Restore()
        {
            base.Restore();
            
            // The reference is not part of the saved state, so it must be resolved from the saved
            // id before any resumed step touches it.
            extractor = BuildingsService.GetExtractor(state.extractor);

            // Any phase past None means a task was interrupted, so the extractor's existing
            // production for this villager is resumed instead of a new one being created.
            if (Producing > ProducingPhase.None)
                ExecuteProducingGoods(extractor.GetProductionFor(Id)).Forget();
        }


        private async UniTaskVoid ExecuteProducingGoods([CanBeNull] ExtractorProductionState production)
        {
            try
            {
                if (DebugModes.Assertions)
                    Assert.IsNotNull(production,
                        $"{this} has invalid production state");
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} is going to {extractor} in order to produce production");

                // Both steps check the phase, so on a resumed Producing task the walk is skipped
                // and only the wait inside runs.
                await GoToExtractor();
                await Produce(production);
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} breaked production at {extractor}");

                // Clearing the phase before rethrowing means a later Restore does not try to
                // resume the broken task.
                Producing = ProducingPhase.None;
                extractor.ProductionBreaked(production);
                throw;
            }
        }


        private async UniTask GoToExtractor()
        {
            // Relies on the enum order None < GoingToExtractor < Producing, so once producing the
            // walk counts as done.
            if (Producing > ProducingPhase.GoingToExtractor)
                return;

            Producing = ProducingPhase.GoingToExtractor;
            await GoTo(extractor, Token);
        }

        private async UniTask Produce([CanBeNull] ExtractorProductionState production)
        {
            LogInfo($"{this} starting to produce in {extractor}");

            try
            {
                PrepareForProduce(production);
                // production.IsProductionFinished is the condition passed to GoInside for the
                // stay, and a cancel skips FinishProduction and goes straight to the catch.
                await GoInside(extractor, production.IsProductionFinished, Token);

                extractor.FinishProduction(production);
                Producing = ProducingPhase.None;

                if (DebugModes.DeepLogs)
                    LogInfo($"{this} finished {production} at {extractor}");
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} breaked {production} at {extractor}");
                throw;
            }
        }


        private void PrepareForProduce(ExtractorProductionState production)
        {
            // Guard so a resumed task does not start the same production on the extractor a second
            // time.
            if (Producing >= ProducingPhase.Producing)
                return;

            extractor.StartProduction(production);
            Producing = ProducingPhase.Producing;
        }


        /// <summary>
        /// Unlike Dispose, this zeroes the saved id without calling Leave on the extractor.
        /// </summary>
        public void ReactToRemovedExtractor()
        {
            StopCurrentAction();
            Release();
            state.extractor = 0;
        }


        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveExtractor();
            StateService.Unregister(state);
        }


        /// <summary>
        /// Clears the phase so neither IsIdle nor a later Restore sees the cancelled task.
        /// </summary>
        public override void OnActionCancelled() => Producing = ProducingPhase.None;


        private void LeaveExtractor()
        {
            // Null-conditional because the reference can be empty, for example on a loaded role
            // before Restore has resolved it.
            extractor?.Leave(villager);
            state.extractor = 0;
        }


        protected override bool IsIdle() => Producing == ProducingPhase.None;
        public override string GetState() => JSON.ToJson(state);


        /// <summary>
        /// Phases are compared with &lt;, &gt; and &gt;=, so their declaration order is part of the
        /// logic.
        /// </summary>
        public enum ProducingPhase
        {
            None,
            GoingToExtractor,
            Producing,
        }
    }
}
