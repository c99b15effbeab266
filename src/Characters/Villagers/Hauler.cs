/*
 * Runs a hauler villager attached to a base storage through two kinds of jobs. In a delivery, a
 * good requested by a nearby building's ingredients storage is locked in a source storage, fetched
 * and carried to that building. In a storing job, a good is locked in a production building's
 * output storage, picked up and taken to the nearest storage. Each job's phase is kept in
 * HaulerState with the served building and source storage ids, so Restore can resume it and each
 * step skips work already done. While a job runs, subscriptions on the buildings involved stop it
 * if one is removed, moved or, for a delivery target, put to sleep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Assert = UnityEngine.Assertions.Assert;

namespace Rendania.Characters.Villagers
{
    public class Hauler : Role
    {
        /// <summary>
        /// Delivery steps in order, and methods compare them with &lt; and &gt;, so the declaration
        /// order matters.
        /// </summary>
        public enum DeliveryPhase
        {
            None,
            GoingToStorage,
            GoingToServedBuilding,
        }

        /// <summary>
        /// Storing steps in order, and they are compared the same way as the delivery phases.
        /// </summary>
        public enum StoringPhase
        {
            None,
            GoingToServedBuilding,
            ReturningToStorage,
        }


        /// <summary>
        /// haulersBseId is the id of the storage that becomes the hauler's base, and its InDistance
        /// check bounds both searches for work.
        /// </summary>
        public Hauler(Villager villager, string profession, int haulersBseId, int workplaceIndex) : base(villager)
        {
            state = new HaulerState(villager.Id, profession);
            JoinBase(BuildingsService.GetStorage(haulersBseId), workplaceIndex);
            StateService.Register(state);
        }
        
        public Hauler(Villager villager, HaulerState state) : base(villager)
        {
            this.state = state;
        }


        protected override ActorRoleState State => state;
        public DeliveryPhase Delivery
        {
            get => state.deliveryPhase;
            set => state.deliveryPhase = value;
        }
        public StoringPhase Storing
        {
            get => state.storingPhase;
            set => state.storingPhase = value;
        }


        private HaulerState state;
        private Storage storage;

        /// <summary>
        /// Subscriptions that stop the current job; WatchForBuildingRemoval fills the list and
        /// StopWatchingForBuildingRemoval disposes and empties it.
        /// </summary>
        private readonly List<IDisposable> interruptionEvents = new();
        /// <summary>
        /// Both caches are reused by every search and cleared at its start.
        /// </summary>
        private readonly List<BuildingIngredientsStorage> storagesCache = new();
        private readonly List<ProductionBuilding> productionBuildingsCache = new();


        private void JoinBase(Storage storage, int workplaceIndex)
        {
            this.storage = storage;

            state.storage = storage.Id;
            storage.Join(workplaceIndex, villager);
        }


        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(IsIdle());
                Assert.IsTrue(CarriedGood.IsNone());
            }

            // Deliveries take priority over unloading production buildings.
            var request = GetBestGoodToObtain();
            if (!request.IsNone())
            {
                ExecuteDelivery(request);
                return;
            }
                
            // The first pass only accepts buildings holding at least 5 of some single good. If
            // none qualify, the pass with 0 accepts any building, because HasMinGoods returns true
            // for a minimum of 0 or less.
            var serviceStorage = GetBuildingToUnload(5);
            if (serviceStorage == null)
                serviceStorage = GetBuildingToUnload(0);
            
            // With neither a request nor a building to unload, nothing starts and both phases stay
            // None.
            if (serviceStorage != null)
            {
                ExecuteStoringGoods(serviceStorage).Forget();
                return;
            }
        }


        public override void Restore()
        {
            base.Restore();
            
            // The base reference is not saved, only its id, so it is looked up again before any
            // job resumes.
            storage = BuildingsService.GetStorage(state.storage);

            if (DebugModes.Assertions)
            {
                // A hauler past the pickup step of either job must be carrying the good it picked
                // up.
                Assert.IsFalse(Delivery == DeliveryPhase.GoingToServedBuilding && CarriedGood.IsNone());
                Assert.IsFalse(Storing == StoringPhase.ReturningToStorage && CarriedGood.IsNone());
            }
            

            // Both phases are checked independently, and each phase that is not None restarts its
            // own job from the saved step.
            if (Delivery > DeliveryPhase.None)
                ExecuteDelivery(RestoreDeliveryGood());

            if (Storing > StoringPhase.None)
                ExecuteStoringGoods(GetTargetProductionBuilding()).Forget();
        }


        private GoodRequest RestoreDeliveryGood()
        {
            // Once past GoingToStorage the good has already been taken, so the request is rebuilt
            // from what is carried. Before that, the good is read from the lock this hauler's Id
            // holds in the source storage.
            return Delivery > DeliveryPhase.GoingToStorage
                ? new GoodRequest(CarriedGood.name, CarriedGood.amount, state.targetStorage, state.servedBuilding)
                : new GoodRequest(GetTargetStorage().Goods.PeekLockedGood(Id), state.targetStorage, state.servedBuilding);
        }
        
        
        private void ExecuteDelivery(GoodRequest goodRequest)
        {
            // Sets the served building before the async part starts. On resume the phase is past
            // None, so the saved id is kept.
            SetAsDelivering(goodRequest.toId);
            StartDelivery(goodRequest).Forget();
        }


        public async UniTaskVoid StartDelivery(GoodRequest goodRequest)
        {
            if (DebugModes.DeepLogs)
                LogInfo($"{this} starting delivery task to bring {goodRequest.good} to {GetTargetBuilding()}");
            try
            {
                // The source storage id is saved first because every later lookup, such as the
                // storage's owner, the storage itself or the release target, reads it from state.
                state.targetStorage = goodRequest.fromId;
                // The served building is also watched for sleeping, while the source storage's
                // owner is watched only for removal and moving.
                WatchForBuildingRemoval(GetTargetBuilding(), true);
                WatchForBuildingRemoval(GetTargetStorageOwner(), false);
                await CollectRequiredGoods(goodRequest.good, GetTargetBuilding());
                await DeliverToBuilding(goodRequest.good, GetTargetBuilding());
            }
            finally
            {
                // Runs on both success and cancellation, so no subscription outlives the job.
                StopWatchingForBuildingRemoval();
            }
        }


        private async UniTask CollectRequiredGoods(Good good, Building targetBuilding)
        {
            // When resuming past the storage leg, the good is already carried and this step is
            // skipped.
            if (Delivery > DeliveryPhase.GoingToStorage)
                return;

            if (DebugModes.DeepLogs)
                LogInfo($"{this} is going to storage for {good} to produce in {GetTargetBuilding()}");
            try
            {
                // Locks only on a fresh start, because a resumed GoingToStorage trip still has its
                // lock, which RestoreDeliveryGood peeks at.
                if(Delivery == DeliveryPhase.None)
                    LockIn(GetTargetStorage(), good, GetTargetBuilding(), StorageOperationType.Production);
                
                Delivery = DeliveryPhase.GoingToStorage;

                await GoTo(GetTargetStorageOwner(), Token);
                
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} obtained {good} for  {GetTargetBuilding()}");
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} breaked going to storage for {good}");

                // Cancelling releases the locked good, falling back to the main storage when the
                // source storage id no longer resolves.
                ReleaseTo(GetStorageToReleaseGoods(), targetBuilding, StorageOperationType.IngredientsReturn);
                throw;
            }
        }


        private async UniTask DeliverToBuilding(Good good, Building targetBuilding)
        {
            if (DebugModes.DeepLogs)
                LogInfo($"{this} is going to {GetTargetBuilding()} with {good}");
            try
            {
                // The locked good is taken out of the source storage only on the first pass,
                // because on resume the hauler is already carrying it.
                if(Delivery < DeliveryPhase.GoingToServedBuilding)
                    SetCarriedGood(TakeFrom(GetTargetStorage(), GetTargetBuilding(), StorageOperationType.Production));

                Delivery = DeliveryPhase.GoingToServedBuilding;
                
                await GoTo(GetTargetBuilding(), Token);
                
                // On arrival the good goes into the ingredients storage registered under the
                // served building's id.
                GetTargetIngredientsStorage().Add(good);
                DisposeCarriedGood();
                Delivery = DeliveryPhase.None;

            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                    LogInfo($"{this} breaked while going to target building with {good}");

                // Cancelling on the way returns the carried good to the source storage, or to the
                // main storage if that is gone, and then drops it from the hauler.
                ReturnTo(GetStorageToReleaseGoods(), good, targetBuilding);
                DisposeCarriedGood();
                throw;
            }
        }


        private void SetAsDelivering(int id)
        {
            if (Delivery > DeliveryPhase.None)
                return;
            
            state.servedBuilding = id;
            Delivery = DeliveryPhase.None;
        }

        
        /// <summary>
        /// As in StartDelivery, the watchers are disposed both on success and on cancellation.
        /// </summary>
        private async UniTaskVoid ExecuteStoringGoods(ProductionBuilding served)
        {
            if (DebugModes.DeepLogs)
                LogInfo($"{this} is going to deliver goods from {served} to storage");

            try
            {
                // Saved so Restore can find the building again through
                // GetTargetProductionBuilding.
                state.servedBuilding = served.Id;
                WatchForBuildingRemoval(served, false);
                
                await GoForGoods(served);
                await StoreCollectedGood(served);
                Storing = StoringPhase.None;
                StopWatchingForBuildingRemoval();
            }
            catch (OperationCanceledException)
            {
                StopWatchingForBuildingRemoval();
                throw;
            }
        }


        private async UniTask GoForGoods(ProductionBuilding served)
        {
            // Skipped once the hauler is already returning with the good.
            if (Storing > StoringPhase.GoingToServedBuilding)
                return;

            try
            {
                // Locks only on a fresh start. If the walk is cancelled, the catch releases the
                // lock held under this hauler's Id.
                if (Storing == StoringPhase.None)
                    LockGood(served);
                
                Storing = StoringPhase.GoingToServedBuilding;
                await GoTo(served, Token);
            }
            catch (OperationCanceledException)
            {
                served.ProductionStorage.Release(Id);
                throw;
            }
        }


        /// <summary>
        /// Passes the hauler's maximum capacity to GetFirstStoredGood and locks whatever it returns
        /// under this hauler's Id.
        /// </summary>
        private void LockGood(ProductionBuilding served) =>
            served.ProductionStorage.Lock(Id, served.ProductionStorage.GetFirstStoredGood(GetMaxCapacity()));

        
        private async UniTask StoreCollectedGood(ProductionBuilding served)
        {
            await GoToStorage(served);
            StoreGoods(served);
        }
        
        
        private async UniTask GoToStorage(ProductionBuilding served)
        {
            try
            {
                // The good is taken from the output storage only before the return leg, so a
                // resumed return keeps the good already carried.
                if (Storing < StoringPhase.ReturningToStorage)
                    SetCarriedGood(served.ProductionStorage.Take(Id));

                if (DebugModes.DeepLogs)
                    LogInfo($"{this} is going to storage with {CarriedGood}");
                
                Storing = StoringPhase.ReturningToStorage;
                await GoToNearestStorage(Token);
            }
            catch (OperationCanceledException)
            {
                // Cancelling puts the carried good back into the building's output storage.
                DisposeCarriedGoodTo(served.ProductionStorage);
                throw;
            }
        }
        
        
        private void StoreGoods(ProductionBuilding served)
        {
            // The building's name and id are passed along with the good as the source of the
            // stored goods.
            StoreWithSound(CarriedGood, served.BuildingModel.Name, served.Id, StorageOperationType.Production);
            DisposeCarriedGood();
        }


        [CanBeNull]
        private GoodRequest GetBestGoodToObtain()
        {
            storagesCache.Clear();

            // Only ingredients storages whose owning building is within range of the base storage
            // are candidates.
            foreach (var building in StorageService.IngredientsStorages.Values)
                if (storage.InDistance(building.owner))
                    storagesCache.Add(building);

            // Sorted nearest first by the hauler's current position, so the closest storage with a
            // pending request wins.
            storagesCache.Sort(SortByDistsance);
            
            foreach (var serviceStorage in storagesCache)
            {
                // Each candidate is asked for a request sized by GetMaxCapacity, and the first one
                // that is not None is returned.
                var request = serviceStorage.GetCurrentRequest(GetMaxCapacity());
                if (!request.IsNone())
                    return request;
            }

            return default;
        }


        [CanBeNull]
        private ProductionBuilding GetBuildingToUnload(int minGoods)
        {
            productionBuildingsCache.Clear();

            // A building qualifies when it has an output storage, holds enough of some good for
            // this pass, and is within range of the base storage.
            foreach (var building in BuildingsService.ProductionBuildings)
                if (building.ProductionStorage != null && HasMinGoods(building.ProductionStorage, minGoods) && storage.InDistance(building))
                    productionBuildingsCache.Add(building);

            productionBuildingsCache.Sort(SortByDistsance);
            
            // Nearest first, and the first building that either CanBeUnloaded or ShouldBeUnloaded
            // is chosen.
            foreach (var building in productionBuildingsCache)
                if (building.CanBeUnloaded() || building.ShouldBeUnloaded())
                    return building;

            return null;
        }


        private bool HasMinGoods(BuildingStorage storage, int minGoods)
        {
            // Example: goods {A: 3, B: 6} pass a minimum of 5 because of B, while a minimum of 0
            // passes without looking at the goods.
            return minGoods <= 0 || storage.Goods.goods.Values.Any(amount => amount >= minGoods);
        }


        private int SortByDistsance([NotNull] BuildingIngredientsStorage x, [NotNull] BuildingIngredientsStorage y)
        {
            return GetSimpleDistance(x.owner).CompareTo(GetSimpleDistance(y.owner));
        }
        
        
        private int SortByDistsance(ProductionBuilding x, ProductionBuilding y) => GetSimpleDistance(x).CompareTo(GetSimpleDistance(y));


        /// <summary>
        /// Straight-line distance to the entrance, with no pathfinding.
        /// </summary>
        private float GetSimpleDistance(Building building) => Vector3.Distance(Position, building.Entrance);


        /// <summary>
        /// Clears the served building and both phases, which makes IsIdle true, and disposes the
        /// watchers.
        /// </summary>
        private void FinishTask()
        {
            state.servedBuilding = 0;
            Delivery = DeliveryPhase.None;
            Storing = StoringPhase.None;
            StopWatchingForBuildingRemoval();
            if (DebugModes.DeepLogs)
                LogInfo($"{this} finished his tasks. Is idle? {IsIdle()}");
        }


        private Building GetTargetStorageOwner() =>
            BuildingsService.GetBuilding(state.targetStorage);
        
        
        private IStorage GetTargetStorage() =>
            StorageService.GetStorage(state.targetStorage);


        private IStorage GetStorageToReleaseGoods()
        {
            var targetStorage = StorageService.GetStorage(state.targetStorage);
            // Falls back to the main storage so released or returned goods always have a
            // destination.
            return targetStorage != null ? targetStorage : (IStorage)StorageService.Main;
        }
        

        private Building GetTargetBuilding() =>
            BuildingsService.GetBuilding(state.servedBuilding);


        private ProductionBuilding GetTargetProductionBuilding() =>
            GetTargetBuilding() as ProductionBuilding;


        private BuildingIngredientsStorage GetTargetIngredientsStorage() =>
            StorageService.GetIngredientsStorage(state.servedBuilding);


        private void WatchForBuildingRemoval(Building building, bool includeSleeping)
        {
            WatchForRemoving(building);
            WatchForMoving(building);

            if (includeSleeping)
                WatchForSleeping(building);
        }


        private void WatchForRemoving(Building building)
        {
            // Fires only when IsRemoved turns true, and AddTo also ties the subscription to the
            // villager.
            interruptionEvents.Add(building.IsRemoved
                .Where(v => v)
                .Subscribe(b => ReactToRemovedTargetBuilding())
                .AddTo(villager));
        }


        private void WatchForSleeping(Building building)
        {
            interruptionEvents.Add(building.IsSleeping
                .Where(v => v)
                .Subscribe(b => ReactToRemovedTargetBuilding())
                .AddTo(villager));
        }


        private void WatchForMoving(Building building)
        {
            // The move-finished stream is shared by all buildings, so it is filtered down to this
            // one.
            interruptionEvents.Add(GameBlackboardService.BuildingMoveFinished
                .Where(b => b == building)
                .Subscribe(_ => ReactToRemovedTargetBuilding())
                .AddTo(villager));
        }


        private void StopWatchingForBuildingRemoval()
        {
            foreach (var obs in interruptionEvents)
                obs.Dispose();
            
            interruptionEvents.Clear();
        }


        /// <summary>
        /// Called by every watcher: it stops the running action and resets the job state so the
        /// hauler becomes idle.
        /// </summary>
        public void ReactToRemovedTargetBuilding()
        {
            StopCurrentAction();
            FinishTask();
        }


        protected override bool IsIdle() => Delivery == DeliveryPhase.None && Storing == StoringPhase.None;

        public void ReactToRemovedWorkplace()
        {
            // Unlike Dispose, this zeroes the base id without calling Leave on the storage.
            StopCurrentAction();
            Release();
            state.storage = 0;
        }


        /// <summary>
        /// Clears both phases so neither IsIdle nor a later Restore sees the cancelled job.
        /// </summary>
        public override void OnActionCancelled()
        {
            Delivery = DeliveryPhase.None;
            Storing = StoringPhase.None;
        }


        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveBase();
            StateService.Unregister(state);
        }


        private void LeaveBase()
        {
            // Null-conditional because the base reference can be empty before Restore has resolved
            // it.
            storage?.Leave(villager);
            state.storage = 0;
        }
        
        
        public override string GetState() => JSON.ToJson(state);
    }
}
