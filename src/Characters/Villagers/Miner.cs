/*
 * Drives a miner villager tied to one mine through two jobs. Mining walks to the mine and stays
 * inside until the production state reports finished. Storing locks a good in the mine's output
 * storage, picks it up at the mine and carries it to the nearest storage. Each job keeps its phase
 * in MinerState, which is registered with StateService, so Restore can resume it and steps already
 * done are skipped. Cancelling a job rolls back what it touched, whether the mine's production,
 * the lock or the carried good, before rethrowing.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers
{
    public class Miner : Role
    {
        public Miner(Villager villager, string profession, int mineId, int workplaceIndex) : base(villager)
        {
            state = new MinerState(villager.Id, profession);
            JoinMine(BuildingsService.GetMine(mineId), workplaceIndex);
            StateService.Register(state);
        }

        public Miner(Villager villager, MinerState state) : base(villager)
        {
            this.state = state;
        }


        protected override ActorRoleState State => state;
        public MiningPhase Mining
        {
            // Backed by MinerState so the phase survives save and load.
            get => state.miningPhase;
            private set => state.miningPhase = value;
        }
        public StoringPhase Storing
        {
            get => state.storingPhase;
            private set => state.storingPhase = value;
        }
        

        private MinerState state;
        private Mine mine;
        
        
        private void JoinMine(Mine mine, int workplaceIndex)
        {
            this.mine = mine;

            state.mine = mine.Id;
            mine.Join(workplaceIndex, villager);
        }

        
        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsNotNull(mine);
                Assert.IsTrue(state.mine > 0);
            }

            // Priority is to unload when the mine must be unloaded, then to start production, then
            // to unload optionally. Example: a mine that CanStartProduction and also CanBeUnloaded
            // starts production, but if ShouldBeUnloaded is true it is unloaded first.
            if (mine.ShouldBeUnloaded())
                ExecuteStoring().Forget();
            
            else if (mine.CanStartProduction())
                ProduceGoods(mine.CreateNewProduction(Id)).Forget();

            else if (mine.CanBeUnloaded())
                ExecuteStoring().Forget();
        }


        public override void Restore()
        {
            base.Restore();
            
            // The reference is not saved, only its id, so it must be resolved before any resumed
            // step uses it.
            mine = BuildingsService.GetMine(state.mine);

            // Each phase that is not None restarts its own job, and a mining phase resumes the
            // mine's existing production for this Id.
            if (Mining > MiningPhase.None)
                ProduceGoods(mine.GetProductionFor(Id)).Forget();
            if (Storing > StoringPhase.None)
                ExecuteStoring().Forget();
        }


        private async UniTaskVoid ProduceGoods([CanBeNull] MineProductionState production)
        {
            try
            {
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} is going to {mine} in order to produce");
                
                await GoToMine();
                await Mine(production);
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} breaked production at {mine}");
                
                // The mine is told first, then the phase is cleared so a later Restore does not
                // resume the broken task.
                mine.ProductionBreaked(production);
                Mining = MiningPhase.None;
                throw;
            }
        }


        private async UniTask GoToMine()
        {
            // Once past GoingToMine, the miner is already at the mine.
            if (Mining > MiningPhase.GoingToMine)
                return;

            Mining = MiningPhase.GoingToMine;
            await GoTo(mine, Token);
        }


        private async UniTask Mine([CanBeNull]MineProductionState production)
        {
            PrepareToMine(production);
            // production.IsProductionFinished is the condition passed to GoInside for the stay,
            // and a cancel skips FinishProduction and goes to the caller's catch.
            await GoInside(mine, production.IsProductionFinished, Token);
            
            mine.FinishProduction(production);
            Mining = MiningPhase.None;

            if (DebugModes.DeepLogs)
                LogInfo($"{this} finished producing at {mine}");
        }


        private void PrepareToMine(MineProductionState production)
        {
            // Starts the production only once, so a resumed Mining task does not start it again.
            if (Mining < MiningPhase.Mining)
            {
                mine.StartProduction(production);
                Mining = MiningPhase.Mining;
            }
        }


        private async UniTaskVoid ExecuteStoring()
        {
            if (DebugModes.DeepLogs)
                LogInfo($"{this} is going to deliver goods from {mine} to storage");
            
            // The lock is taken before the walk, and LockGood skips it on resume when a storing
            // phase is already set.
            LockGood();
            await CollectGoodsFromMine();
            await StoreCollectedGood();
        }


        private async UniTask CollectGoodsFromMine()
        {
            // Once returning to storage the good is already carried, so the trip to the mine is
            // skipped.
            if (Storing > StoringPhase.GoingToMine)
                return;

            try
            {
                Storing = StoringPhase.GoingToMine;
                await GoTo(mine, Token);
                // The good is taken only after arriving, so a cancelled walk leaves only a lock,
                // which the catch releases.
                SetCarriedGood(mine.ProductionStorage.Take(Id));
            }
            catch (OperationCanceledException)
            {
                mine.ProductionStorage.Release(Id);
                throw;
            }
        }


        private void LockGood()
        {
            if(Storing > StoringPhase.None)
                return;
            
            // Passes the miner's maximum capacity to GetFirstStoredGood and locks the result under
            // this miner's Id.
            mine.ProductionStorage.Lock(Id, mine.ProductionStorage.GetFirstStoredGood(GetMaxCapacity()));   
        }


        private async UniTask StoreCollectedGood()
        {
            if (DebugModes.DeepLogs)
                LogInfo($"{this} is going to storage with {CarriedGood}");
            
            await GoToStorage();
            StoreGoods();
        }


        private async UniTask GoToStorage()
        {
            try
            {
                // The phase is set before the walk, so a resumed job comes straight back to this
                // step.
                Storing = StoringPhase.ReturningToStorage;
                await GoToNearestStorage(Token);
            }
            catch (OperationCanceledException)
            {
                // Cancelling puts the carried good back into the mine's output storage.
                DisposeCarriedGoodTo(mine.ProductionStorage);
                throw;
            }
        }


        private void StoreGoods()
        {
            StoreWithSound(CarriedGood, mine.BuildingModel.Name, mine.Id, StorageOperationType.Production);
            DisposeCarriedGood();
            // Clearing the phase ends the storing job, and IsIdle needs both phases at None.
            Storing = StoringPhase.None;
        }


        public void ReactToRemovedMine()
        {
            // Unlike Dispose, this zeroes the mine id without calling Leave on the mine.
            StopCurrentAction();
            Release();
            state.mine = 0;
        }


        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveMine();
            StateService.Unregister(state);
        }


        public override void OnActionCancelled()
        {
            Mining = MiningPhase.None;
            Storing = StoringPhase.None;
        }


        private void LeaveMine()
        {
            // Null-conditional because the reference can be empty before Restore has resolved it.
            mine?.Leave(villager);
            state.mine = 0;
        }


        protected override bool IsIdle() => Mining == MiningPhase.None && Storing == StoringPhase.None;
        public override string GetState() => JSON.ToJson(state);


        /// <summary>
        /// Phases are compared with &lt; and &gt;, so the declaration order of both enums is part
        /// of the logic.
        /// </summary>
        public enum MiningPhase
        {
            None,
            GoingToMine,
            Mining,
        }

        public enum StoringPhase
        {
            None,
            GoingToMine,
            ReturningToStorage,
        }
    }
}
