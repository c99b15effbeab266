/*
 * Runs a villager's work at a relic, which has three separate jobs, each tracked by its own phase
 * enum in ScoutState. The jobs are: fetching a required good from storage and delivering it to the
 * relic, working at the relic until its investigation finishes, and carrying relic rewards back to
 * storage. LookForNewTask chooses rewards first, then work, then delivery once the investigation
 * has started. Each job is an async chain whose steps skip what their phase shows is already done,
 * so Restore can resume any job whose phase is past None. Cancellation handlers undo locks,
 * reservations and carried goods before rethrowing.
 */
using System;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;
using UnityEngine.Assertions;
using JsonConstructor = Newtonsoft.Json.JsonConstructorAttribute;

namespace Rendania.Characters.Villagers
{
    public class Scout : Role
    {
        private ScoutState state;
        private Relic relic;

        protected override ActorRoleState State => state;
        public DeliveryPhase Delivery
        {
            get => state.deliveryPhase;
            private set => state.deliveryPhase = value;
        }
        public WorkingPhase Working
        {
            get => state.producingPhase;
            private set => state.producingPhase = value;
        }
        public StoringPhase Storing
        {
            get => state.storingPhase;
            private set => state.storingPhase = value;
        }

        /// <summary>
        /// Used for a fresh assignment. It joins the relic before registering the state, so the
        /// registered state already holds the relic id.
        /// </summary>
        public Scout(Villager villager, string profession, int relicId, int workplaceIndex)
            : base(villager)
        {
            state = new ScoutState(villager.Id, profession);
            JoinRelic(BuildingsService.GetRelic(relicId), workplaceIndex);
            StateService.Register(state);
        }

        /// <summary>
        /// Used when loading. The relic field stays null until Restore resolves it from
        /// state.relic.
        /// </summary>
        public Scout(Villager villager, ScoutState state)
            : base(villager)
        {
            this.state = state;
        }


        private void JoinRelic(Relic relic, int workplaceIndex)
        {
            this.relic = relic;
            state.relic = relic.Id;
            relic.Join(workplaceIndex, villager);
        }

        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(IsIdle());
                Assert.IsTrue(CarriedGood.IsNone());
            }

            // Priority order: waiting rewards come first, then investigation work, then delivery.
            if (relic.AnyRewardsToDeliver())
            {
                ExecuteStoringGoods().Forget();
                return;
            }

            if (relic.CanStartWorking())
            {
                ExecuteWorking().Forget();
                return;
            }

            // Delivery is attempted only after the investigation has started, and only if a
            // suitable good is found.
            if (relic.IsInvestigationStarted()) TryDelivery();
        }

        public override void Restore()
        {
            base.Restore();

            relic = BuildingsService.GetRelic(state.relic);

            if (DebugModes.Assertions)
            {
                // In these two phases the scout must already be holding a good; restoring without
                // one would break the resumed chain.
                Assert.IsFalse(Delivery == DeliveryPhase.GoingToRelic && CarriedGood.IsNone());
                Assert.IsFalse(Storing == StoringPhase.ReturningToStorage && CarriedGood.IsNone());
            }

            if (Delivery > DeliveryPhase.None) ExecuteDelivery(RestoreDeliveryGood()).Forget();
            if (Working > WorkingPhase.None) ExecuteWorking().Forget();
            if (Storing > StoringPhase.None) ExecuteStoringGoods().Forget();
        }

        /// <summary>
        /// While the scout is still heading to storage, the good is not in hand yet, so it is read
        /// from the storage lock held under this role's Id. Once the scout is heading to the relic,
        /// the good is the one being carried.
        /// </summary>
        private Good RestoreDeliveryGood()
        {
            if (Delivery <= DeliveryPhase.GoingToStorage)
                return GetStorage().PeekLock(Id);
            else
                return CarriedGood;
        }

        private void TryDelivery()
        {
            Good bestGood = GetBestGoodToObtain();
            if (bestGood.IsNone()) return;

            ExecuteDelivery(bestGood).Forget();
        }

        /// <summary>
        /// If either step is cancelled, the space reserved on the relic's delivered goods is given
        /// back before rethrowing.
        /// </summary>
        private async UniTaskVoid ExecuteDelivery(Good good)
        {
            try
            {
                await CollectRequiredGoods(good);
                await DeliverToRelic(good);
            }
            catch (OperationCanceledException)
            {
                UnreservePlaceFor(good);
                throw;
            }
        }

        private async UniTask CollectRequiredGoods(Good good)
        {
            // Once the scout is heading to the relic, the good has already been collected, so this
            // step is skipped.
            if (Delivery > DeliveryPhase.GoingToStorage) return;

            if (DebugModes.DeepLogs) LogInfo($"{this} is going to storage for {good} to deliver to {relic}");

            try
            {
                // The lock and the reservation are made only on a fresh start. A restored
                // GoingToStorage phase already holds both.
                if (Delivery == DeliveryPhase.None)
                {
                    LockInMain(
                        good,
                        relic,
                        StorageOperationType.BuildingGeneric
                    );
                    ReservePlaceFor(good);
                }

                Delivery = DeliveryPhase.GoingToStorage;
                await GoToNearestStorage(Token);

                if (DebugModes.DeepLogs) LogInfo($"{this} obtained {good} for {relic}");
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked going to storage for {good} to produce in {relic}");
                // Undoes the storage side of the delivery; ExecuteDelivery's handler undoes the
                // reservation on the relic.
                ReleaseGood(relic, StorageOperationType.IngredientsReturn);
                throw;
            }
        }

        private async UniTask DeliverToRelic(Good good)
        {
            if (DebugModes.DeepLogs) LogInfo($"{this} is going to {relic} with {good}");

            try
            {
                // The locked good is taken from main storage into the scout's hands only when
                // first leaving for the relic. A restored GoingToRelic phase already has it in
                // CarriedGood.
                if (Delivery < DeliveryPhase.GoingToRelic) SetCarriedGood(TakeFromMain());

                Delivery = DeliveryPhase.GoingToRelic;

                await GoTo(relic, AnimHookType.Construction, Token);

                // The good is handed to the relic before the carried good is disposed. The phase
                // returns to None only after both.
                relic.DeliverRelicGood(good);
                DisposeCarriedGood();

                Delivery = DeliveryPhase.None;
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked while going to {relic} with {good}");
                // If the scout is cancelled while carrying, the good is stored back under the
                // relic's name and Id so it is not lost.
                StorageService.Store(
                    good,
                    relic.ModelName,
                    relic.Id,
                    StorageOperationType.IngredientsReturn
                );
                DisposeCarriedGood();
                throw;
            }
        }

        private void ReservePlaceFor(Good good)
        {
            relic.BuildingState.deliveredGoods.ReserveSpace(good);
        }

        private void UnreservePlaceFor(Good good)
        {
            if (relic != null) relic.BuildingState.deliveredGoods.UnreserveSpace(good);
        }

        /// <summary>
        /// Walks the relic's required good sets in order and takes the relic's current pick for
        /// each. It returns the first pick that still has unreserved space on the relic and at
        /// least one unit available in storage. The amount comes from GetMaxAmountOf, bounded by
        /// the unreserved space left for that good. If no pick qualifies, it returns Good.None.
        /// </summary>
        private Good GetBestGoodToObtain()
        {
            GoodRef pickedGood;
            foreach (var goodSet in relic.GetRequriedGoods())
            {
                pickedGood = relic.GetCurrentDecisionPickedGoodFor(goodSet);

                if (relic.state.deliveredGoods.CanReserveAny(pickedGood.Name) &&
                    GetStorage().IsAvailable(pickedGood.Name, 1))
                    return new Good(
                        pickedGood.Name,
                        GetMaxAmountOf(
                            pickedGood.ToGood(),
                            relic.BuildingState.deliveredGoods.GetUnreservedSpaceLeft(pickedGood.Name)
                        )
                    );
            }

            return Good.None;
        }

        /// <summary>
        /// There is no catch here. Work handles its own cancellation by calling FinishWorking.
        /// </summary>
        private async UniTaskVoid ExecuteWorking()
        {
            if (DebugModes.DeepLogs) LogInfo($"{this} is going to {relic} in order to work on it");

            await GoToRelic();
            await Work();
        }

        private async UniTask GoToRelic()
        {
            // A restored Working phase skips the walk and goes straight to waiting.
            if (Working > WorkingPhase.GoingToRelic) return;

            Working = WorkingPhase.GoingToRelic;
            await GoTo(relic, relic.GetWorkersAnimType(), Token);
        }

        private async UniTask Work()
        {
            LogInfo($"{this} will statart investigating {relic}");

            try
            {
                // The relic's villagersInside counter is raised only on entering Working, so a
                // restored Working phase does not count the scout twice. FinishWorking lowers it
                // on both the normal and the cancelled path.
                if (Working < WorkingPhase.Working) relic.BuildingState.villagersInside++;

                Working = WorkingPhase.Working;
                View.Show(relic.GetWorkersAnimFlag(), true);

                // Waits until the relic's state marks its investigation as finished.
                await WaitUntil(IsWorkCompleted, Token);
                FinishWorking();
            }
            catch (OperationCanceledException)
            {
                LogInfo($"{this} was forced to break the investigation!");
                FinishWorking();
                throw;
            }
        }

        private bool IsWorkCompleted() => relic.state.investigationFinished;

        private void FinishWorking()
        {
            if (relic != null) relic.BuildingState.villagersInside--;
            View.Show(relic.GetWorkersAnimFlag(), false);
            Working = WorkingPhase.None;
        }

        /// <summary>
        /// The Storing phase returns to None only after the goods are stored, so state saved
        /// mid-way still resumes the job.
        /// </summary>
        private async UniTaskVoid ExecuteStoringGoods()
        {
            if (DebugModes.DeepLogs) LogInfo($"{this} is going to deliver goods from {relic} to storage");

            await GoToRelicForGoods();
            await StoreCollectedGood();
            Storing = StoringPhase.None;
        }

        private async UniTask GoToRelicForGoods()
        {
            if (Storing > StoringPhase.GoingToRelic) return;

            try
            {
                // Rewards are locked only on a fresh start. A restored GoingToRelic phase already
                // holds its lock.
                if (Storing < StoringPhase.GoingToRelic) 
                    LockGood();

                Storing = StoringPhase.GoingToRelic;
                await GoTo(relic, Token);
            }
            catch (OperationCanceledException)
            {
                relic.state.rewards.Release(Id);
                throw;
            }
        }

        /// <summary>
        /// Locks, under this role's Id, the rewards that PeekFirst returns when given the scout's
        /// maximum capacity.
        /// </summary>
        private void LockGood()
        {
            relic.state.rewards.Lock(Id, relic.state.rewards.PeekFirst(GetMaxCapacity()));
        }

        private async UniTask StoreCollectedGood()
        {
            await GoToStorage();
            StoreGoods();
        }

        private async UniTask GoToStorage()
        {
            try
            {
                // The carried good is set from the locked rewards only when first leaving the
                // relic. A restored ReturningToStorage phase is already carrying it.
                if (Storing < StoringPhase.ReturningToStorage)
                    SetCarriedGood(relic.state.rewards.PeekLockedGood(Id));
                
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} is going to storage with {CarriedGood}");
                
                Storing = StoringPhase.ReturningToStorage;

                await GoToNearestStorage(Token);
                // Rewards are taken from the relic only after the scout reaches storage. A
                // cancellation before that releases the lock and drops the carried good, so the
                // rewards stay at the relic.
                relic.state.rewards.Take(Id);
            }
            catch (OperationCanceledException)
            {
                DisposeCarriedGood();
                relic.state.rewards.Release(Id);
                throw;
            }
        }

        private void StoreGoods()
        {
            StoreWithSound(
                CarriedGood,
                relic.BuildingModel.Name,
                relic.Id,
                StorageOperationType.BuildingGeneric
            );
            DisposeCarriedGood();
        }


        /// <summary>
        /// The scout is idle only when all three phases are None.
        /// </summary>
        protected override bool IsIdle() => Delivery == DeliveryPhase.None && Working == WorkingPhase.None && Storing == StoringPhase.None;

        /// <summary>
        /// The relic is gone: the current action stops, the villager is released from the
        /// profession, and the stored id is cleared.
        /// </summary>
        public void ReactToRemovedWorkplace()
        {
            StopCurrentAction();
            Release();
            state.relic = 0;
        }

        public override void OnActionCancelled()
        {
            Delivery = DeliveryPhase.None;
            Working = WorkingPhase.None;
            Storing = StoringPhase.None;
        }

        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveFarm();
            StateService.Unregister(state);
        }

        private void LeaveFarm()
        {
            // Null-conditional because relic is unset until it has been joined or restored.
            relic?.Leave(villager);
            state.relic = 0;
        }


        public override string GetState() => JSON.ToJson(state);


        /// <summary>
        /// In all three enums the order matters, because phases are compared with &lt;, &lt;=, &gt;
        /// and &gt;=.
        /// </summary>
        public enum DeliveryPhase
        {
            None,
            GoingToStorage,
            GoingToRelic,
        }

        public enum StoringPhase
        {
            None,
            GoingToRelic,
            ReturningToStorage,
        }

        public enum WorkingPhase
        {
            None,
            GoingToRelic,
            Working,
        }
    }


    [Serializable]
    public class ScoutState : ActorRoleState
    {
        public int relic;
        public Scout.DeliveryPhase deliveryPhase;
        /// <summary>
        /// This field holds the WorkingPhase. Its name is the JSON key Newtonsoft uses by default,
        /// so renaming it would change what saved data maps to.
        /// </summary>
        public Scout.WorkingPhase producingPhase;
        public Scout.StoringPhase storingPhase;
        public string profession = "Missing";

        [JsonConstructor] ScoutState() : base() { }
        public ScoutState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }
    }
}
