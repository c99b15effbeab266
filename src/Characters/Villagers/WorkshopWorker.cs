/*
 * Drives a villager employed at a workshop through three multi-step jobs. It fetches an ingredient
 * from a storage into the workshop's ingredients storage, produces goods inside the workshop, and
 * carries finished goods from the workshop's production storage to the nearest storage. Each job
 * records its progress in a phase enum held in WorkshopWorkerState, and every step checks that
 * phase to skip work already done, so Restore can resume a saved job midway. Jobs run as
 * fire-and-forget async tasks; on cancellation each step gives back the goods it locked or carried
 * and rethrows.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using Newtonsoft.Json;
using System;
using UniRx;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers
{
    public class WorkshopWorker : Role
    {
        #region Props
        protected override ActorRoleState State => state;

        /// <summary>
        /// These write straight into state, so every phase change is part of what GetState
        /// serializes and Restore resumes from.
        /// </summary>
        public DeliveryPhase Delivery { get => state.deliveryPhase; set => state.deliveryPhase = value; }
        public ProducingPhase Producing { get => state.producingPhase; set => state.producingPhase = value; }
        public StoringPhase Storing { get => state.storingPhase; set => state.storingPhase = value; }
        #endregion

        #region Construction
        private WorkshopWorkerState state;

        private Workshop workshop;

        /// <summary>
        /// Used for a newly assigned worker: creates fresh state, takes the given workplace index
        /// in the workshop and registers the state; Dispose undoes all three.
        /// </summary>
        public WorkshopWorker(Villager villager, string profession, int workshopId, int workplaceIndex) : base(villager)
        {
            state = new(villager.Id, profession);
            JoinWorkshop(BuildingsService.GetWorkshop(workshopId), workplaceIndex);
            StateService.Register(state);
        }

        /// <summary>
        /// Used when loading: the workshop field stays null until Restore looks it up from
        /// state.workshop.
        /// </summary>
        public WorkshopWorker(Villager villager, WorkshopWorkerState state) : base(villager)
        {
            this.state = state;
        }

        private void JoinWorkshop(Workshop workshop, int workplaceIndex)
        {
            this.workshop = workshop;
            state.workshop = workshop.Id;
            workshop.Join(workplaceIndex, villager);
        }
        #endregion

        #region Jobs
        /// <summary>
        /// Picks the first job that applies: unloading when the workshop should be unloaded, else
        /// fetching the best ingredient, else producing, else unloading whatever can be unloaded.
        /// If none applies, the worker stays idle. For example, a workshop that wants no
        /// ingredient, can start production and can be unloaded (but need not be) gets production.
        /// </summary>
        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(IsIdle());
                Assert.IsTrue(CarriedGood.IsNone());
            }

            if (workshop.ShouldBeUnloaded())
            {
                ExecuteStoringGoods().Forget();
                return;
            }

            GoodRequest goodRequest = GetBestGoodToObtain();

            if (!goodRequest.IsNone())
            {
                ExecuteDelivery(goodRequest).Forget();
                return;
            }

            if (workshop.CanStartProduction())
            {
                ExecuteProducingGoods(workshop.CreatePotentialProduction(villager)).Forget();
                return;
            }

            if (workshop.CanBeUnloaded())
            {
                ExecuteStoringGoods().Forget();
                return;
            }
        }

        public override void Restore()
        {
            base.Restore();

            workshop = BuildingsService.GetWorkshop(state.workshop);

            if (DebugModes.Assertions)
            {
                Assert.IsFalse(Delivery == DeliveryPhase.GoingToWorkshop && CarriedGood.IsNone());
                Assert.IsFalse(Storing == StoringPhase.ReturningToStorage && CarriedGood.IsNone());
            }

            // A phase above None means that job was interrupted by saving; it is restarted, and
            // its steps skip whatever that phase shows as done.
            if (Delivery > 0) ExecuteDelivery(RestoreDeliveryGood()).Forget();
            if (Producing > 0) ExecuteProducingGoods(workshop.GetProductionFor(Id)).Forget();
            if (Storing > 0) ExecuteStoringGoods().Forget();
        }

        /// <summary>
        /// In GoingToWorkshop the good is already carried, so the request is rebuilt from it; in
        /// GoingToStorage it is still locked in the target storage under this worker's Id.
        /// </summary>
        private GoodRequest RestoreDeliveryGood()
        {
            if (Delivery > DeliveryPhase.GoingToStorage)
            {
                return new(CarriedGood.name, CarriedGood.amount, state.targetStorage, workshop.Id);
            }

            return new(GetTargetStorage().Goods.PeekLockedGood(Id), state.targetStorage, workshop.Id);
        }
        #endregion

        #region Delivery
        /// <summary>
        /// The removal watch is disposed in finally, so it ends both when the delivery completes
        /// and when it is cancelled.
        /// </summary>
        private async UniTaskVoid ExecuteDelivery(GoodRequest goodRequest)
        {
            if (goodRequest.IsNone()) return;

            try
            {
                state.targetStorage = goodRequest.fromId;

                WatchForBuildingRemoval(GetTargetStorageOwner());

                await CollectRequiredGoods(goodRequest.good);

                await DeliverToWorkshop(goodRequest.good);
            }
            finally
            {
                StopWatchingForBuildingRemoval();
            }
        }

        private async UniTask CollectRequiredGoods(Good good)
        {
            if (Delivery > DeliveryPhase.GoingToStorage) return;

            if (DebugModes.DeepLogs) LogInfo($"{this} is going to storage for {good} to produce in {workshop}");

            try
            {
                // The lock is placed only on a fresh start, so a resumed GoingToStorage trip does
                // not lock a second time.
                if (Delivery == DeliveryPhase.None)
                {
                    LockIn(GetTargetStorage(), good, workshop, StorageOperationType.Production);
                }

                Delivery = DeliveryPhase.GoingToStorage;

                await GoTo(GetTargetStorageOwner(), Token);

                if (DebugModes.DeepLogs) LogInfo($"{this} obtained {good} for  {workshop}");
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked going to storage for {good} to produce in {workshop}");

                // Releases the lock to the target storage, or to the main storage if the target no
                // longer resolves, before passing the cancellation on.
                ReleaseTo(GetStorageToReleaseGoods(), workshop, StorageOperationType.IngredientsReturn);

                throw;
            }
        }

        private async UniTask DeliverToWorkshop(Good good)
        {
            if (DebugModes.DeepLogs) LogInfo($"{this} is going to {workshop} with {good}");

            try
            {
                // Takes the locked good only if it is not already carried, which is the case after
                // a restore in GoingToWorkshop.
                if (Delivery < DeliveryPhase.GoingToWorkshop)
                {
                    SetCarriedGood(TakeFrom(GetTargetStorage(), workshop, StorageOperationType.Production));
                }

                Delivery = DeliveryPhase.GoingToWorkshop;

                await GoTo(workshop, Token);

                // The good joins the workshop's ingredients only on arrival, and Delivery returns
                // to None only after that, so a restore in between repeats just the walk.
                workshop.state.ingredientsStorage.Add(good);

                DisposeCarriedGood();

                Delivery = DeliveryPhase.None;
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked while going to {workshop} with {good}");

                // Returns the carried good to the storage it came from, or to the main storage,
                // and then drops it from the worker.
                ReturnTo(GetStorageToReleaseGoods(), good, workshop);

                DisposeCarriedGood();

                throw;
            }
        }
        #endregion

        #region  Deliveries info
        private GoodRequest GetBestGoodToObtain() => workshop.GetBestGoodToObtain(GetMaxCapacity());

        private Building GetTargetStorageOwner() => BuildingsService.GetBuilding(state.targetStorage);

        private IStorage GetTargetStorage() => StorageService.GetStorage(state.targetStorage);
        
        /// <summary>
        /// Falls back to StorageService.Main when no storage is found for state.targetStorage, for
        /// example after that building was removed.
        /// </summary>
        private IStorage GetStorageToReleaseGoods() => StorageService.GetStorage(state.targetStorage) ?? StorageService.Main;
        #endregion

        #region Storages/Building removal
        IDisposable storageRemovedEvent;


        /// <summary>
        /// Stops the current action as soon as the watched building reports that it was removed;
        /// the subscription is also tied to the villager through AddTo.
        /// </summary>
        private void WatchForBuildingRemoval(Building building)
        {
            storageRemovedEvent = building.IsRemoved
                .Where(v => v)
                .Subscribe(StopCurrentAction)
                .AddTo(villager);
        }

        private void StopWatchingForBuildingRemoval()
        {
            storageRemovedEvent?.Dispose();
            storageRemovedEvent = null;
        }
        #endregion

        #region Production
        private async UniTaskVoid ExecuteProducingGoods(WorkshopProductionState production)
        {
            if (DebugModes.Assertions)
                Assert.IsNotNull(production, $"{this} has invalid production state");

            if (DebugModes.DeepLogs) LogInfo($"{this} is going to {workshop} in order to produce {production}");

            try
            {
                await GoToWorkshop(production);

                await Produce(production);
            }
            catch (OperationCanceledException)
            {
                // Tells the workshop the production was broken off at any step before rethrowing.
                workshop.ProductionBreaked(production);

                throw;
            }
        }

        private async UniTask GoToWorkshop(WorkshopProductionState production)
        {
            // Being already in Producing means the ingredients were taken and the walk is over, so
            // a restore goes straight to Produce.
            if (Producing > ProducingPhase.GoingToWorkshop) return;

            try
            {
                if (Producing == ProducingPhase.None)
                {
                    if (DebugModes.Assertions)
                        Assert.IsTrue(workshop.CanStartProduction(), "Can't start any production!");

                    // Ingredients leave the workshop's ingredients storage only on a fresh start,
                    // so a restore in GoingToWorkshop does not take them twice.
                    workshop.state.ingredientsStorage.Remove(production.ingredients);
                }

                Producing = ProducingPhase.GoingToWorkshop;

                await GoTo(workshop, Token);
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs) LogInfo($"{this} breaked going to the {workshop}");

                throw;
            }
        }

        private async UniTask Produce(WorkshopProductionState production)
        {
            if (DebugModes.DeepLogs) LogInfo($"{this} starting to produce in {workshop}");

            try
            {
                PrepareForProduce(production);

                if (DebugModes.DeepLogs) LogInfo($"{this} will produce for {workshop.GetProductionTime(production)} sec");

                // Waits inside the workshop with production.IsProductionFinished passed as the
                // completion check, then hands the finished production to the workshop.
                await GoInside(workshop, production.IsProductionFinished, Token);

                workshop.FinishProduction(production);

                Producing = ProducingPhase.None;

                if (DebugModes.DeepLogs) LogInfo($"{this} finished {production} at {workshop}");
            }
            catch (OperationCanceledException)
            {
                LogInfo($"{this} breaked {production} at {workshop}");

                throw;
            }
        }

        private void PrepareForProduce(WorkshopProductionState production)
        {
            // Guards against starting the same production again when a restore resumes in the
            // Producing phase.
            if (Producing >= ProducingPhase.Producing) return;

            workshop.StartProduction(production);

            Producing = ProducingPhase.Producing;
        }
        #endregion

        #region Goods relocation
        private async UniTaskVoid ExecuteStoringGoods()
        {
            if (DebugModes.DeepLogs) LogInfo($"{this} is going to deliver goods from {workshop} to storage");

            await GoToWorkshopForGoods();

            await StoreCollectedGood();

            // Storing is reset only after the goods are stored, so any earlier interruption leaves
            // the phase showing how far the job got.
            Storing = StoringPhase.None;
        }

        private async UniTask GoToWorkshopForGoods()
        {
            if (Storing > StoringPhase.GoingToWorkshop) return;

            try
            {
                // True only in None, so the good is locked once; a restore in GoingToWorkshop
                // keeps its existing lock.
                if (Storing < StoringPhase.GoingToWorkshop) LockGood();

                Storing = StoringPhase.GoingToWorkshop;

                await GoTo(workshop, Token);
            }
            catch (OperationCanceledException)
            {
                // Frees the lock this worker holds on the production storage.
                workshop.ProductionStorage.Release(Id);

                throw;
            }
        }

        /// <summary>
        /// Locks the first stored good, limited by the worker's max capacity, under this worker's
        /// Id for GoToStorage to take later.
        /// </summary>
        private void LockGood() => workshop.ProductionStorage.Lock(Id, workshop.ProductionStorage.GetFirstStoredGood(GetMaxCapacity()));

        private async UniTask StoreCollectedGood()
        {
            await GoToStorage();

            StoreGoods();
        }

        private async UniTask GoToStorage()
        {
            try
            {
                if (Storing < StoringPhase.ReturningToStorage)
                {
                    // Takes the good locked for this worker's Id only once; a restore in
                    // ReturningToStorage already carries it.
                    SetCarriedGood(workshop.ProductionStorage.Take(Id));
                }

                if (DebugModes.DeepLogs) LogInfo($"{this} is going to storage with {CarriedGood}");

                Storing = StoringPhase.ReturningToStorage;

                await GoToNearestStorage(Token);
            }
            catch (OperationCanceledException)
            {
                // On cancellation the carried good goes back into the workshop's production
                // storage.
                DisposeCarriedGoodTo(workshop.ProductionStorage);

                throw;
            }
        }

        private void StoreGoods()
        {
            // Stores the carried good with the workshop's name and Id as the source, then drops it
            // from the worker.
            StoreWithSound(CarriedGood, workshop.BuildingModel.Name, workshop.Id, StorageOperationType.Production);

            DisposeCarriedGood();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// LookForNewTask asserts this before choosing a job.
        /// </summary>
        protected override bool IsIdle()
        {
            return Delivery == DeliveryPhase.None && Producing == ProducingPhase.None && Storing == StoringPhase.None;
        }

        /// <summary>
        /// Stops the job, releases the worker and sets the workshop id to 0, as LeaveFarm does.
        /// </summary>
        public void ReactToRemovedWorkplace()
        {
            StopCurrentAction();
            Release();
            state.workshop = 0;
        }

        /// <summary>
        /// Clearing all phases makes IsIdle true again, so the next LookForNewTask and any later
        /// save start from an idle worker.
        /// </summary>
        public override void OnActionCancelled()
        {
            Delivery = DeliveryPhase.None;
            Producing = ProducingPhase.None;
            Storing = StoringPhase.None;
        }
        #endregion

        #region Destruct
        /// <summary>
        /// Cancels the running job first, then leaves the workshop and unregisters the state that
        /// the new-worker constructor registered.
        /// </summary>
        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveFarm();
            StateService.Unregister(state);
        }

        private void LeaveFarm()
        {
            // The null check covers a worker whose workshop was never set, such as one created by
            // the loading constructor without Restore.
            workshop?.Leave(villager);
            state.workshop = 0;
        }
        #endregion

        #region Save&Load
        public override string GetState() => JSON.ToJson(state);
        #endregion

        #region Phases Enums
        /// <summary>
        /// Each enum lists its steps in order, and the code compares phases with &lt; and &gt;, so
        /// reordering members changes which steps are skipped.
        /// </summary>
        public enum DeliveryPhase
        {
            None,
            GoingToStorage,
            GoingToWorkshop
        }

        public enum ProducingPhase
        {
            None,
            GoingToWorkshop,
            Producing
        }

        public enum StoringPhase
        {
            None,
            GoingToWorkshop,
            ReturningToStorage
        }
        #endregion
    }

    /// <summary>
    /// Saved and loaded as JSON; targetStorage and workshop hold building ids, and the three phases
    /// record how far each job got.
    /// </summary>
    [Serializable]
    public class WorkshopWorkerState : ActorRoleState
    {
        public string profession = "Missing";
        public int targetStorage;
        public int workshop;

        public WorkshopWorker.DeliveryPhase deliveryPhase;
        public WorkshopWorker.ProducingPhase producingPhase;
        public WorkshopWorker.StoringPhase storingPhase;

        /// <summary>
        /// Parameterless constructor for Json.NET, which then fills the fields from the saved data.
        /// </summary>
        [JsonConstructor]
        private WorkshopWorkerState() : base() { }

        public WorkshopWorkerState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }
    }
}
