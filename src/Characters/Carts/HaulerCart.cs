/*
 * Runs a cart attached to a storage building that does two kinds of job: it fetches ingredients
 * from a storage to a nearby building whose ingredients storage asks for them, and it carries
 * finished goods from nearby production buildings to the nearest storage. Each job is a chain of
 * awaited steps whose progress is kept as a phase in HaulerCartState, so Restore can resume the
 * job and each step skips work its phase shows is already done. While a job runs, subscriptions on
 * the buildings involved stop it when one of them is removed, moved or, for a delivery's served
 * building, put to sleep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using Newtonsoft.Json;

namespace Rendania.Characters.Carts
{
    public class HaulerCart : CartRole
    {
        /// <summary>
        /// Phases of an ingredient delivery; the code compares them with &lt; and &gt;, so their
        /// declared order must follow the order of the steps.
        /// </summary>
        public enum DeliveryPhase
        {
            None,
            GoingToStorage,
            GoingToServedBuilding
        }

        /// <summary>
        /// Phases of taking produced goods to storage, compared by order like DeliveryPhase.
        /// </summary>
        public enum StoringPhase
        {
            None,
            GoingToServedBuilding,
            ReturningToStorage
        }

        /// <summary>
        /// Holds every value that must survive a save; the Delivery and Storing properties read and
        /// write it directly.
        /// </summary>
        private HaulerCartState state;
        /// <summary>
        /// The workplace as a Storage, set by JoinBuilding or looked up again in Restore; range
        /// checks for both kinds of job are measured from it.
        /// </summary>
        private Storage storage;
        /// <summary>
        /// Subscriptions for the current job, disposed together by StopWatchingForBuildingRemoval.
        /// </summary>
        private readonly List<IDisposable> interruptionEvents = new();

        protected override ActorRoleState State => state;
        public DeliveryPhase Delivery { get => state.deliveryPhase; private set => state.deliveryPhase = value; }
        public StoringPhase Storing { get => state.storingPhase; private set => state.storingPhase = value; }

        /// <summary>
        /// Scratch lists reused by the search methods, which clear them before each use.
        /// </summary>
        private readonly List<BuildingIngredientsStorage> storagesCache = new();
        private readonly List<ProductionBuilding> productionBuildingsCache = new();

        /// <summary>
        /// Constructor for a newly hired cart: creates a fresh state, joins the building and
        /// registers the state with StateService.
        /// </summary>
        public HaulerCart(Cart cart, ProductionBuilding building) : base(cart)
        {
            Assert.IsNotNull(building);
            state = new(cart.Id);
            JoinBuilding(building);
            StateService.Register(state);
        }

        /// <summary>
        /// Constructor for a loaded cart; the workplace is not joined here, and Restore looks the
        /// storage up from state.workplaceId.
        /// </summary>
        public HaulerCart(Cart cart, HaulerCartState state) : base(cart)
        {
            this.state = state;
        }

        private void JoinBuilding(ProductionBuilding building)
        {
            Assert.IsNotNull(building);
            // Only Storage buildings may host this role, because storage is cast from the building
            // and used for every range check.
            Assert.IsTrue(building is Storage, $"{building} can't have Hauler Cart!");
            storage = building as Storage;
            state.workplaceId = building.Id;
            building.AddCart(Id);
        }

        /// <summary>
        /// Deliveries take priority over unloading. Unloading first looks for a building holding a
        /// full load of one good (GetMaxCapacity), then for any building that can or should be
        /// unloaded; if nothing qualifies the cart stays idle.
        /// </summary>
        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsNotNull(storage);
                Assert.IsTrue(state.workplaceId > 0);
            }

            GoodRequest request = GetBestGoodToObtain();
            if (!request.IsNone())
            {
                ExecuteDelivery(request);
                return;
            }
            
            ProductionBuilding building = GetBuildingToUnload(GetMaxCapacity());
            if (building == null)
            {
                // try to find building with anything stored if there's nothing to pick up
                building = GetBuildingToUnload(minGoods: 0);
            }
            if (building != null)
            {
                ExecuteStoringGoods(building).Forget();
                return;
            }
        }
        
        public override void Restore()
        {
            base.Restore();
            // Resolves storage before any job resumes. A saved job continues from its phase, and
            // the step methods skip what is already done, so goods are not locked or taken twice.
            storage = BuildingsService.GetStorage(state.workplaceId);
            if (Delivery > DeliveryPhase.None)
            {
                ExecuteDelivery(RestoreDeliveryGood());
            }
            if (Storing > StoringPhase.None)
            {
                ExecuteStoringGoods(GetTargetProductionBuilding()).Forget();
            }
        }

        /// <summary>
        /// Past GoingToStorage the cart already carries the good, so name and amount come from
        /// CarriedGood; otherwise the good is still locked in the target storage under this cart's
        /// Id and is read back from there without taking it.
        /// </summary>
        private GoodRequest RestoreDeliveryGood() => Delivery > DeliveryPhase.GoingToStorage
            ? new(CarriedGood.name, CarriedGood.amount, state.targetStorage, state.servedBuilding)
            : new(GetTargetStorage().Goods.PeekLockedGood(Id), state.targetStorage, state.servedBuilding)
            ;

        private void ExecuteDelivery(GoodRequest goodRequest)
        {
            // SetAsDelivering keeps the saved served building when a restored delivery is already
            // under way.
            SetAsDelivering(goodRequest.toId);
            StartDelivery(goodRequest).Forget();
        }

        public async UniTaskVoid StartDelivery(GoodRequest goodRequest)
        {
            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} starting delivery task to bring {goodRequest.good} to {GetTargetBuilding()}");
            }

            try
            {
                // targetStorage must be set before the watches and steps, because
                // GetTargetStorageOwner and GetTargetStorage read it. The served building is also
                // watched for sleeping; the source storage's owner only for removal and moving.
                state.targetStorage = goodRequest.fromId;
                WatchForBuildingRemoval(GetTargetBuilding(), includeSleeping: true);
                WatchForBuildingRemoval(GetTargetStorageOwner(), includeSleeping: false);
                await CollectRequiredGoods(goodRequest.good, GetTargetBuilding());
                await DeliverToBuilding(goodRequest.good, GetTargetBuilding());
            }
            finally
            {
                // Runs after success, cancellation or any other exception, so no watch outlives
                // the delivery.
                StopWatchingForBuildingRemoval();
            }
        }

        private async UniTask CollectRequiredGoods(Good good, Building targetBuilding)
        {
            // A restored delivery already heading to the served building has picked up the good,
            // so this step is skipped.
            if (Delivery > DeliveryPhase.GoingToStorage)
            {
                return;
            }

            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} is going to storage for {good} to produce in {GetTargetBuilding()}");
            }

            try
            {
                if (Delivery == DeliveryPhase.None)
                {
                    // Locks only at the start of a new delivery; a restored GoingToStorage phase
                    // already holds the lock.
                    LockIn(GetTargetStorage(), good, GetTargetBuilding(), StorageOperationType.Production);
                }
                Delivery = DeliveryPhase.GoingToStorage;
                await GoTo(GetTargetStorageOwner(), Token);
                if (DebugModes.DeepLogs)
                {
                    LogInfo($"{this} obtained {good} for  {GetTargetBuilding()}");
                }
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                {
                    LogInfo($"{this} breaked going to storage for {good}");
                }
                // If the target storage no longer exists the lock is released to the main storage.
                // Rethrowing ends StartDelivery before DeliverToBuilding runs.
                ReleaseTo(GetStorageToReleaseGoods(), targetBuilding, StorageOperationType.IngredientsReturn);
                throw;
            }
        }
        
        private async UniTask DeliverToBuilding(Good good, Building targetBuilding)
        {
            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} is going to {GetTargetBuilding()} with {good}");
            }
            try
            {
                // The good is taken from the storage only once; a restored cart in
                // GoingToServedBuilding already carries it.
                if (Delivery < DeliveryPhase.GoingToServedBuilding)
                {
                    SetCarriedGood(TakeFrom(GetTargetStorage(), GetTargetBuilding(), StorageOperationType.Production));
                }
                Delivery = DeliveryPhase.GoingToServedBuilding;
                await GoTo(GetTargetBuilding(), Token);
                // The good enters the served building's ingredients storage only after arrival;
                // then the carried good is cleared and the delivery phase returns to None.
                GetTargetIngredientsStorage().Add(good);
                DisposeCarriedGood();
                Delivery = DeliveryPhase.None;
            }
            catch (OperationCanceledException)
            {
                if (DebugModes.DeepLogs)
                {
                    LogInfo($"{this} breaked while delivering {good}");
                }
                // The good goes back to the target storage, or to the main one if that is gone,
                // before the carried good is cleared.
                ReturnTo(GetStorageToReleaseGoods(), good, targetBuilding);
                DisposeCarriedGood();
                throw;
            }
        }

        private void SetAsDelivering(int id)
        {
            // While a delivery is in progress the saved served building is kept.
            if (Delivery > DeliveryPhase.None)
            {
                return;
            }
            state.servedBuilding = id;
            Delivery = DeliveryPhase.None;
        }

        private async UniTaskVoid ExecuteStoringGoods(ProductionBuilding served)
        {
            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} is going to deliver goods from {served} to storage");
            }
            try
            {
                // Unlike StartDelivery, watches here are stopped only on completion or
                // cancellation, and the served building is not watched for sleeping.
                state.servedBuilding = served.Id;
                WatchForBuildingRemoval(served, includeSleeping: false);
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
            // Skipped when a restored job has already left the building with the goods.
            if (Storing > StoringPhase.GoingToServedBuilding)
            {
                return;
            }
            try
            {
                // Locks only for a new job; a restored GoingToServedBuilding phase already holds
                // the lock.
                if (Storing < StoringPhase.GoingToServedBuilding)
                {
                    LockGood(served);
                }
                Storing = StoringPhase.GoingToServedBuilding;
                await GoTo(served, Token);
            }
            catch (OperationCanceledException)
            {
                // Frees the lock so the goods remain available in the building.
                served.ProductionStorage.Release(Id);
                throw;
            }
        }

        /// <summary>
        /// Locks, under this cart's Id, the first stored good the production storage picks for up
        /// to one full load.
        /// </summary>
        private void LockGood(ProductionBuilding served)
            => served.ProductionStorage.Lock(Id, served.ProductionStorage.GetFirstStoredGood(GetMaxCapacity()));

        private async UniTask StoreCollectedGood(ProductionBuilding served)
        {
            await GoToStorage(served);
            StoreGoods(served);
        }

        private async UniTask GoToStorage(ProductionBuilding served)
        {
            try
            {
                // Takes the locked goods on leaving the served building; a restored
                // ReturningToStorage phase already carries them.
                if (Storing < StoringPhase.ReturningToStorage)
                {
                    SetCarriedGood(served.ProductionStorage.Take(Id));
                }
                
                if (DebugModes.DeepLogs)
                {
                    LogInfo($"{this} is going to storage with {CarriedGood}");
                }

                Storing = StoringPhase.ReturningToStorage;
                await GoToNearestStorage(Token);
            }
            catch (OperationCanceledException)
            {
                // On cancellation the carried goods go back into the served building's production
                // storage.
                DisposeCarriedGoodTo(served.ProductionStorage);
                throw;
            }
        }

        private void StoreGoods(ProductionBuilding served)
        {
            // The stored goods are credited to the served building's name and id.
            StoreWithSound(CarriedGood, served.BuildingModel.Name, served.Id, StorageOperationType.Production);
            DisposeCarriedGood();
        }

        /// <summary>
        /// Returns the first non-empty request among ingredients storages whose owners are in range
        /// of the workplace, nearest to the cart first, or the default request when none has one.
        /// </summary>
        private GoodRequest GetBestGoodToObtain()
        {
            storagesCache.Clear();
            foreach (BuildingIngredientsStorage storage in StorageService.IngredientsStorages.Values)
            {
                if (this.storage.InDistance(storage.owner))
                {
                    storagesCache.Add(storage);
                }
            }
            storagesCache.Sort(SortByDistsance);
            foreach (BuildingIngredientsStorage storage in storagesCache)
            {
                // Each request is capped by the cart's capacity.
                GoodRequest request = storage.GetCurrentRequest(GetMaxCapacity());
                if (!request.IsNone())
                {
                    return request;
                }
            }
            return default;
        }

        /// <summary>
        /// Only buildings with a production storage, in range of the workplace and holding at least
        /// minGoods of one good are sorted by distance; the nearest that can or should be unloaded
        /// wins.
        /// </summary>
        private ProductionBuilding GetBuildingToUnload(int minGoods)
        {
            productionBuildingsCache.Clear();
            foreach (ProductionBuilding pb in BuildingsService.ProductionBuildings)
            {
                if (pb.ProductionStorage != null && HasMinGoods(pb.ProductionStorage, minGoods) && storage.InDistance(pb))
                {
                    productionBuildingsCache.Add(pb);
                }
            }
            productionBuildingsCache.Sort(SortByDistsance);
            foreach (ProductionBuilding pb in productionBuildingsCache)
            {
                if (pb.CanBeUnloaded() || pb.ShouldBeUnloaded())
                {
                    return pb;
                }
            }
            return null;
        }

        /// <summary>
        /// A single good's amount must reach minGoods; amounts are not summed. With minGoods 10, a
        /// storage holding 6 wood and 5 stone fails, while minGoods 0 lets every storage pass.
        /// </summary>
        private bool HasMinGoods(BuildingStorage storage, int minGoods) => minGoods <= 0 || storage.Goods.goods.Values.Any(amount => amount >= minGoods);

        private int SortByDistsance(BuildingIngredientsStorage x, BuildingIngredientsStorage y) => GetSimpleDistance(x.owner).CompareTo(GetSimpleDistance(y.owner));
        private int SortByDistsance(ProductionBuilding x, ProductionBuilding y) => GetSimpleDistance(x).CompareTo(GetSimpleDistance(y));

        /// <summary>
        /// Straight-line distance from the cart to the entrance, used only for ordering.
        /// </summary>
        private float GetSimpleDistance(Building building) => Vector3.Distance(Position, building.Entrance);

        private void FinishTask()
        {
            // Clears the served building and both phases so IsIdle reports true, and drops the
            // job's watches.
            state.servedBuilding = default;
            Delivery = DeliveryPhase.None;
            Storing = StoringPhase.None;
            StopWatchingForBuildingRemoval();
            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} finished his tasks. Is idle? {IsIdle()}");
            }
        }

        private Building GetTargetStorageOwner() => BuildingsService.GetBuilding(state.targetStorage);
        private IStorage GetTargetStorage() => StorageService.GetStorage(state.targetStorage);
        /// <summary>
        /// Falls back to the main storage so released or returned goods have a destination when the
        /// target storage is gone.
        /// </summary>
        private IStorage GetStorageToReleaseGoods() => StorageService.GetStorage(state.targetStorage) ?? StorageService.Main;
        private Building GetTargetBuilding() => BuildingsService.GetBuilding(state.servedBuilding);
        private ProductionBuilding GetTargetProductionBuilding() => GetTargetBuilding() as ProductionBuilding;
        private BuildingIngredientsStorage GetTargetIngredientsStorage() => StorageService.GetIngredientsStorage(state.servedBuilding);

        private void WatchForBuildingRemoval(Building building, bool includeSleeping)
        {
            // Each call adds subscriptions to interruptionEvents; they stay until
            // StopWatchingForBuildingRemoval.
            WatchForRemoving(building);
            WatchForMoving(building);
            if (includeSleeping)
            {
                WatchForSleeping(building);
            }
        }

        /// <summary>
        /// Only true values of IsRemoved and IsSleeping, and move events for this very building,
        /// interrupt the job; AddTo also ties each subscription to the cart's lifetime.
        /// </summary>
        private void WatchForRemoving(Building building) => interruptionEvents.Add(building.IsRemoved.Where(v => v).Subscribe(ReactToRemovedTargetBuilding).AddTo(cart));
        private void WatchForSleeping(Building building) => interruptionEvents.Add(building.IsSleeping.Where(v => v).Subscribe(ReactToRemovedTargetBuilding).AddTo(cart));
        private void WatchForMoving(Building building) => interruptionEvents.Add(GameBlackboardService.BuildingMoveFinished.Where(b => b == building).Subscribe(ReactToRemovedTargetBuilding).AddTo(cart));

        private void StopWatchingForBuildingRemoval()
        {
            foreach (IDisposable disposable in interruptionEvents)
            {
                disposable.Dispose();
            }
            interruptionEvents.Clear();
        }

        public void ReactToRemovedTargetBuilding()
        {
            // Stops the running action, then resets the job.
            StopCurrentAction();
            FinishTask();
        }

        protected override bool IsIdle() => Delivery == DeliveryPhase.None && Storing == StoringPhase.None;

        public override void OnActionCancelled()
        {
            // Resets only the phases; the served and target building ids are left as they are.
            Delivery = DeliveryPhase.None;
            Storing = StoringPhase.None;
        }

        public override void Dispose()
        {
            // Cancels the running job before leaving the workplace and unregistering the state.
            CancelCurrentAsyncAction();
            LeaveBuilding();
            StateService.Unregister(state);
        }

        private void LeaveBuilding()
        {
            storage?.RemoveCart(Id);
            state.workplaceId = 0;
        }

        public override string GetStateDescription()
        {
            // A storing job takes precedence; otherwise the delivery phase, or idling, is
            // described.
            if (state.storingPhase <= StoringPhase.None)
            {
                return GetDeliveryStateDesc();
            }

            return GetStoringStateDesc();
        }

        private string GetDeliveryStateDesc()
        {
            switch (state.deliveryPhase)
            {
                case DeliveryPhase.GoingToStorage:
                    return GetText("GameUI_ProductionSlot_Tooltip_MovingForIngredients_Desc");
                case DeliveryPhase.GoingToServedBuilding:
                    return GetText("GameUI_ProductionSlot_Tooltip_MovingWithIngredients_Desc");
                default:
                    return GetText("GameUI_ProductionSlot_Tooltip_Idling_Desc");
            }
        }
        private string GetStoringStateDesc()
        {
            switch (state.storingPhase)
            {
                case StoringPhase.GoingToServedBuilding:
                    return GetText("GameUI_ProductionSlot_Tooltip_MovingToStore_Desc");
                case StoringPhase.ReturningToStorage:
                    return GetText("GameUI_ProductionSlot_Tooltip_Storing_Desc");
                default:
                    return GetText("GameUI_ProductionSlot_Tooltip_Idling_Desc");
            }
        }
    }

    /// <summary>
    /// Saved form of the cart's role; the private constructor is the one Json.NET uses when
    /// loading.
    /// </summary>
    [Serializable]
    public class HaulerCartState : ActorRoleState
    {
        /// <summary>
        /// workplaceId is the hosting Storage (0 after LeaveBuilding), targetStorage the delivery's
        /// source storage, and servedBuilding the building being supplied or unloaded.
        /// </summary>
        public int workplaceId;
        public int targetStorage;
        public int storage;
        public int servedBuilding;
        public HaulerCart.DeliveryPhase deliveryPhase;
        public HaulerCart.StoringPhase storingPhase;
        public string profession = "Missing";

        [JsonConstructor]
        private HaulerCartState() { }
        public HaulerCartState(int villagerId) : base(villagerId) { }
    }
}
